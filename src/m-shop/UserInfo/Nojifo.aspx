<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserInfo_Nojifo" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>激活登录邮箱</title></head>
<body>
<form id="Form1" runat="server">
<uc:top ID="PageTop" runat="server" />
<h3>激活登录邮箱</h3>
<p>您的登录邮箱 <%= strMail %> 尚未激活，请点击下面的按钮，我们将把激活邮件发送到该邮箱。</p>
<p><asp:Button ID="butMail" runat="server" Text="发送激活邮件" OnClick="butMail_Click" /></p>
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
