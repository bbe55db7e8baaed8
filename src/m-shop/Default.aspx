<%@ Page Language="C#" AutoEventWireup="true" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>会员登录</title></head>
<body>
<form id="form1" runat="server">
<h2>会员登录</h2>
<p>用户名：<asp:TextBox ID="txtUserName" runat="server" /></p>
<p>密　码：<asp:TextBox ID="txtUpwd" runat="server" TextMode="Password" /></p>
<p><asp:Button ID="btnLogin" runat="server" Text="登录" OnClick="btnLogin_Click" /></p>
</form>
</body>
</html>
