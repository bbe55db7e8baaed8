<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserInfo_PointsList" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>积分记录</title></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<uc:top ID="PageTop" runat="server" />
<uc:UserLeft ID="PageLeft" runat="server" />
<h3>积分记录</h3>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:BoundColumn DataField="Money" HeaderText="积分" />
<asp:BoundColumn DataField="Beizhu" HeaderText="说明" />
<asp:BoundColumn DataField="Ptime" HeaderText="时间" />
</Columns>
</asp:DataGrid>
<uc:FenYe ID="FenYe1" runat="server" />
</ContentTemplate></asp:UpdatePanel>
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
