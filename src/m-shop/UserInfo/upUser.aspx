<%@ Page Language="C#" AutoEventWireup="true" CodeFile="upUser.aspx.cs" Inherits="UserInfo_upUser" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>修改资料</title></head>
<body>
<form id="form1" runat="server">
<uc:top ID="PageTop" runat="server" />
<uc:UserLeft ID="PageLeft" runat="server" />
<h3>修改资料</h3>
<p>用户名：<asp:TextBox ID="txtUserName" runat="server" ReadOnly="true" /><asp:TextBox ID="PassWord" runat="server" Visible="false" /></p>
<p>邮　箱：<asp:TextBox ID="txtMail" runat="server" ReadOnly="true" /></p>
<p>等　级：<asp:Literal ID="LitHeadFlag" runat="server" /></p>
<p>新密码：<asp:TextBox ID="txtUpwd" runat="server" TextMode="Password" />（不修改请留空）</p>
<p>生　日：<asp:TextBox ID="txtBirthday" runat="server" /></p>
<p>手　机：<asp:TextBox ID="txtMobile" runat="server" /></p>
<p>性　别：<asp:DropDownList ID="DropSex" runat="server" /></p>
<p><asp:Button ID="BtnArchive" runat="server" Text="保存" OnClick="BtnArchive_Click" /></p>
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
