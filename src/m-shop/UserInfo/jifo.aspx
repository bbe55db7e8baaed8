<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserInfo_jifo" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>激活登录邮箱</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
