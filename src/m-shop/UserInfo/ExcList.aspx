<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserInfo_ExcList" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>兑换记录</title></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<uc:top ID="PageTop" runat="server" />
<uc:UserLeft ID="PageLeft" runat="server" />
<h3>兑换记录</h3>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:BoundColumn DataField="CouponName" HeaderText="优惠券" />
<asp:BoundColumn DataField="CouponType" HeaderText="类型" />
<asp:BoundColumn DataField="Money" HeaderText="积分" />
<asp:BoundColumn DataField="Beizhu" HeaderText="说明" />
<asp:BoundColumn DataField="Utime" HeaderText="时间" />
</Columns>
</asp:DataGrid>
<uc:FenYe ID="FenYe1" runat="server" />
</ContentTemplate></asp:UpdatePanel>
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
