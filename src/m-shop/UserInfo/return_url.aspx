<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserInfo_return_url" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>在线充值</title></head>
<body>
<form id="Form1" runat="server">
<uc:top ID="PageTop" runat="server" />
<uc:UserLeft ID="PageLeft" runat="server" />
<asp:Literal ID="LitLx" runat="server" />
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
