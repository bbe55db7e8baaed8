<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Exchange.aspx.cs" Inherits="UserInfo_Exchange" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>积分兑换</title></head>
<body>
<form id="form1" runat="server">
<uc:top ID="PageTop" runat="server" />
<uc:UserLeft ID="PageLeft" runat="server" />
<h3>积分兑换</h3>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:BoundColumn DataField="CouponType2" HeaderText="类型" />
<asp:TemplateColumn HeaderText="面值"><ItemTemplate>
<asp:Literal ID="LitFaceValue" runat="server" /><asp:Literal ID="FaceValue" runat="server" Visible="false" Text='<%# Eval("FaceValue") %>' />
<asp:Literal ID="CouponType" runat="server" Visible="false" Text='<%# Eval("CouponType") %>' /><asp:Literal ID="Uid" runat="server" Visible="false" Text='<%# Eval("CId") %>' />
</ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="CouponName" HeaderText="优惠券" />
<asp:BoundColumn DataField="surplus" HeaderText="剩余" />
<asp:BoundColumn DataField="EndTime" HeaderText="到期时间" />
<asp:BoundColumn DataField="buyInt" HeaderText="所需积分" />
<asp:TemplateColumn HeaderText="选择"><ItemTemplate><asp:CheckBox ID="ChkSelect" runat="server" AutoPostBack="true" /></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
<uc:FenYe ID="FenYe1" runat="server" />
<p>所需积分：<asp:Literal ID="Litjf" runat="server" />　您的积分：<%= cookie.CkeSession["UiPoints"] %></p>
<p><asp:Button ID="btnBuy" runat="server" Text="兑换" OnClick="btnBuy_Click" /></p>
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
