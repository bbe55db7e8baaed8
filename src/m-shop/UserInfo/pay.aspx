<%@ Page Language="C#" AutoEventWireup="true" CodeFile="pay.aspx.cs" Inherits="UserInfo_pay" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>在线充值</title></head>
<body>
<form id="form1" runat="server">
<uc:top ID="PageTop" runat="server" />
<uc:UserLeft ID="PageLeft" runat="server" />
<asp:Literal ID="Litpay" runat="server" />
<p>充值金额：<asp:TextBox ID="txtMoney" runat="server" /> 元</p>
<p>备　　注：<asp:TextBox ID="txtbeizhu" runat="server" /></p>
<p><asp:Button ID="btnBuy" runat="server" Text="充值" OnClick="btnBuy_Click" /></p>
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
