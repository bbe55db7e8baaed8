<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserInfo_MyMess" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>我的留言</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
