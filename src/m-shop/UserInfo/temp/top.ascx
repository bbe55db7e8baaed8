<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserInfo_temp_top" %>
<div id="top"><h2><a href="/UserInfo/">m-shop 会员中心</a></h2></div>
