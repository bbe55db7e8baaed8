<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserInfo_temp_UserLeft" %>
<ul id="UserLeft">
<%= Menu(1, "Default.aspx", "会员首页") %>
<%= Menu(2, "upUser.aspx", "修改资料") %>
<%= Menu(13, "AddrList.aspx", "收货地址") %>
<%= Menu(11, "shopCart.aspx", "购物车") %>
<%= Menu(12, "BuyRecord.aspx", "订单记录") %>
<%= Menu(8, "collect.aspx", "我的收藏") %>
<%= Menu(3, "pay.aspx", "在线充值") %>
<%= Menu(4, "PrepaidList.aspx", "充值记录") %>
<%= Menu(9, "PointsList.aspx", "积分记录") %>
<%= Menu(6, "Exchange.aspx", "积分兑换") %>
<%= Menu(7, "ExcList.aspx", "兑换记录") %>
<%= Menu(5, "myExc.aspx", "我的优惠券") %>
</ul>
