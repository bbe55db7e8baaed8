<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserInfo_temp_bottom" %>
<div id="bottom">m-shop 版权所有</div>
