<%@ Page Language="C#" AutoEventWireup="true" CodeFile="shopCart.aspx.cs" Inherits="UserInfo_shopCart" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>购物车</title>
<script type="text/javascript">
function UpNum(o, sid) { document.getElementById('hidSid').value = sid; document.getElementById('hidNum').value = o.value; document.getElementById('btnUp').click(); }
function delSid(sid) { document.getElementById('hidSid').value = sid; document.getElementById('btnDel').click(); }
function NumBor(o) { o.style.border = '1px solid #999'; }
function NumNoBor(o) { o.style.border = '0'; }
function Onlynumber(o) { o.value = o.value.replace(/\D/g, ''); }
</script>
</head>
<body>
<form id="form1" runat="server">
<uc:top ID="PageTop" runat="server" />
<uc:UserLeft ID="PageLeft" runat="server" />
<h3>购物车</h3>
<asp:DataList ID="DataList1" runat="server" OnSelectedIndexChanged="DataList1_SelectedIndexChanged">
<ItemTemplate>
<table>
<tr><td>订单号：<%# Eval("shopNo") %>　<%# Eval("BaseName") %>　<asp:LinkButton ID="btnSelect" runat="server" CommandName="Select">明细</asp:LinkButton><asp:Literal ID="Uid" runat="server" Visible="false" Text='<%# Eval("Sid") %>' /></td></tr>
<tr id="trdetailCart" runat="server"><td><asp:Literal ID="LitChild" runat="server" /></td></tr>
</table>
</ItemTemplate>
</asp:DataList>
<input type="hidden" id="hidSid" runat="server" /><input type="hidden" id="hidNum" runat="server" />
<asp:Button ID="btnUp" runat="server" OnClick="btnUp_Click" style="display:none" /><asp:Button ID="btnDel" runat="server" OnClick="btnDel_Click" style="display:none" />
<p>收货地址：<asp:Literal ID="LitAddr" runat="server" /><asp:DropDownList ID="DropAddr" runat="server" Visible="false" AutoPostBack="true" OnSelectedIndexChanged="DropAddr_SelectedIndexChanged" />
<asp:Literal ID="LitAId" runat="server" Visible="false" /><asp:Literal ID="LitAsheng" runat="server" Visible="false" />
<asp:LinkButton ID="SelAddr" runat="server" OnClick="SelAddr_Click">选择其它地址</asp:LinkButton> <asp:LinkButton ID="EditAddr" runat="server" OnClick="EditAddr_Click">管理收货地址</asp:LinkButton></p>
<p>快递：<asp:DropDownList ID="DropKd" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropKd_SelectedIndexChanged" /></p>
<% if (BlYouHui) { %>
<p>优惠券号：<asp:TextBox ID="txtDCode" runat="server" /><asp:Button ID="BtnCheck" runat="server" Text="使用" OnClick="BtnCheck_Click" /></p>
<p><asp:Literal ID="LitCp" runat="server" /></p>
<% } %>
<p>商品金额：<asp:Literal ID="LitCount" runat="server" />　优惠：<asp:Literal ID="LitYh" runat="server" />　运费：<asp:Literal ID="LitYunFei" runat="server" /> <asp:Literal ID="LitFreight" runat="server" /></p>
<p>赠送积分：<asp:Literal ID="litInt" runat="server" />　实付金额：<asp:Literal ID="LitSj" runat="server" /></p>
<p><asp:Button ID="btnBuy" runat="server" Text="付款" OnClick="btnBuy_Click" /></p>
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
