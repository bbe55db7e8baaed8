<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserInfo_BuyRecord" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>订单记录</title></head>
<body>
<form id="Form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<uc:top ID="PageTop" runat="server" />
<uc:UserLeft ID="PageLeft" runat="server" />
<h3>订单记录</h3>
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:DataList ID="DataList1" runat="server" OnSelectedIndexChanged="DataList1_SelectedIndexChanged" OnDeleteCommand="DataList1_DeleteCommand">
<ItemTemplate>
<table>
<tr><td>订单号：<%# Eval("shopNo") %>　<%# Eval("BaseName") %>　应付：<%# Eval("ShouldPrice") %>　优惠：<%# Eval("YfPrice") %>　运费：<%# Eval("YunFei") %>　实付：<%# Eval("SfPrice") %>　下单：<%# Eval("ShopTime") %>
<asp:LinkButton ID="btnSelect" runat="server" CommandName="Select">明细</asp:LinkButton> <asp:LinkButton ID="LinkButton1" runat="server" CommandName="Delete" />
<asp:Literal ID="Uid" runat="server" Visible="false" Text='<%# Eval("Sid") %>' /><asp:Literal ID="LitshopStatus" runat="server" Visible="false" Text='<%# Eval("shopStatus") %>' /></td></tr>
<tr><td>收货地址：<%# Eval("Asheng") %><%# Eval("Acity") %>-<%# Eval("Aadd") %>　收货人：<%# Eval("AUserName") %>　手机：<%# Eval("Amobile") %></td></tr>
<tr id="trdetailCart" runat="server"><td><asp:Literal ID="LitChild" runat="server" /></td></tr>
</table>
</ItemTemplate>
</asp:DataList>
<uc:FenYe ID="FenYe1" runat="server" />
</ContentTemplate></asp:UpdatePanel>
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
