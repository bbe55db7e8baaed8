<%@ Page Language="C#" AutoEventWireup="true" CodeFile="PrepaidList.aspx.cs" Inherits="UserInfo_PrepaidList" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>充值记录</title></head>
<body>
<form id="form1" runat="server">
<uc:top ID="PageTop" runat="server" />
<uc:UserLeft ID="PageLeft" runat="server" />
<h3>充值记录</h3>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:BoundColumn DataField="Money" HeaderText="金额" />
<asp:BoundColumn DataField="beizhu" HeaderText="备注" />
<asp:BoundColumn DataField="Ptime" HeaderText="时间" />
</Columns>
</asp:DataGrid>
<uc:FenYe ID="FenYe1" runat="server" />
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
