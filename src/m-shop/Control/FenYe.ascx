<%@ Control Language="C#" AutoEventWireup="true" Inherits="Control_FenYe" %>
<div class="FenYe">
<asp:Literal ID="LitInfo" runat="server" />
<asp:LinkButton ID="btnFirst" runat="server" CommandName="First" OnCommand="Page_Command">首页</asp:LinkButton>
<asp:LinkButton ID="btnPrev" runat="server" CommandName="Prev" OnCommand="Page_Command">上一页</asp:LinkButton>
<asp:LinkButton ID="btnNext" runat="server" CommandName="Next" OnCommand="Page_Command">下一页</asp:LinkButton>
<asp:LinkButton ID="btnLast" runat="server" CommandName="Last" OnCommand="Page_Command">尾页</asp:LinkButton>
</div>
