<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserInfo_myExc" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>我的优惠券</title></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<uc:top ID="PageTop" runat="server" />
<uc:UserLeft ID="PageLeft" runat="server" />
<h3>我的优惠券</h3>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:BoundColumn DataField="CouponName" HeaderText="优惠券" />
<asp:BoundColumn DataField="CouponType2" HeaderText="类型" />
<asp:BoundColumn DataField="DCode" HeaderText="券号" />
<asp:TemplateColumn HeaderText="面值"><ItemTemplate>
<asp:Literal ID="LitFaceValue" runat="server" />
<asp:Literal ID="FaceValue" runat="server" Visible="false" Text='<%# Eval("FaceValue") %>' />
<asp:Literal ID="CouponType" runat="server" Visible="false" Text='<%# Eval("CouponType") %>' />
<asp:Literal ID="Uid" runat="server" Visible="false" Text='<%# Eval("CId") %>' />
</ItemTemplate></asp:TemplateColumn>
<asp:TemplateColumn HeaderText="余额"><ItemTemplate><asp:Literal ID="Litsurplus" runat="server" Text='<%# Eval("surplus") %>' /></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="EndTime" HeaderText="到期时间" />
</Columns>
</asp:DataGrid>
<uc:FenYe ID="FenYe1" runat="server" />
</ContentTemplate></asp:UpdatePanel>
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
