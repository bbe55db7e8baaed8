<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="UserInfo_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>会员中心</title></head>
<body>
<form id="form1" runat="server">
<uc:top ID="PageTop" runat="server" />
<uc:UserLeft ID="PageLeft" runat="server" />
<div id="main"><asp:Literal ID="LitUserIndex" runat="server" /></div>
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
