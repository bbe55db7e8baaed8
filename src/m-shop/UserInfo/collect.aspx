<%@ Page Language="C#" AutoEventWireup="true" CodeFile="collect.aspx.cs" Inherits="UserInfo_collect" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>我的收藏</title></head>
<body>
<form id="form1" runat="server">
<uc:top ID="PageTop" runat="server" />
<uc:UserLeft ID="PageLeft" runat="server" />
<h3>我的收藏</h3>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="DataGrid1_SelectedIndexChanged" OnDeleteCommand="DataGrid1_DeleteCommand">
<Columns>
<asp:BoundColumn DataField="proTitle" HeaderText="商品" />
<asp:TemplateColumn HeaderText="价格"><ItemTemplate>
<asp:Literal ID="LitPrice" runat="server" /><asp:Literal ID="oldPrice" runat="server" Visible="false" Text='<%# Eval("oldPrice") %>' /><asp:Literal ID="Uid" runat="server" Visible="false" Text='<%# Eval("Uid") %>' />
</ItemTemplate></asp:TemplateColumn>
<asp:ButtonColumn CommandName="Select" Text="放入购物车" />
<asp:TemplateColumn><ItemTemplate><asp:LinkButton ID="btnDel" runat="server" CommandName="Delete">删除</asp:LinkButton></ItemTemplate></asp:TemplateColumn>
</Columns>
</asp:DataGrid>
<uc:FenYe ID="FenYe1" runat="server" />
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
