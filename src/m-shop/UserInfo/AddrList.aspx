<%@ Page Language="C#" AutoEventWireup="true" CodeFile="AddrList.aspx.cs" Inherits="UserInfo_AddrList" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>收货地址</title></head>
<body>
<form id="form1" runat="server">
<uc:top ID="PageTop" runat="server" />
<uc:UserLeft ID="PageLeft" runat="server" />
<h3>收货地址</h3>
<asp:DataGrid ID="DataGrid1" runat="server" AutoGenerateColumns="false" OnSelectedIndexChanged="DataGrid1_SelectedIndexChanged">
<SelectedItemStyle Font-Bold="true" />
<Columns>
<asp:ButtonColumn CommandName="Select" Text="选择" />
<asp:TemplateColumn HeaderText="地址"><ItemTemplate>
<asp:Literal ID="LitAsheng" runat="server" Text='<%# Eval("Asheng") %>' /><asp:Literal ID="LitAcity" runat="server" Text='<%# Eval("Acity") %>' />-<asp:Literal ID="LitAadd" runat="server" Text='<%# Eval("Aadd") %>' />
<asp:Literal ID="blDefault" runat="server" Visible="false" Text='<%# Eval("blDefault") %>' /><asp:Literal ID="Uid" runat="server" Visible="false" Text='<%# Eval("Aid") %>' />
</ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="blDefault2" HeaderText="默认" />
<asp:BoundColumn DataField="AUserName" HeaderText="收货人" />
<asp:BoundColumn DataField="Atel" HeaderText="电话" />
<asp:BoundColumn DataField="Amobile" HeaderText="手机" />
<asp:BoundColumn DataField="Acode" HeaderText="邮编" />
</Columns>
</asp:DataGrid>
<uc:FenYe ID="FenYe1" runat="server" />
<p>收货人：<asp:TextBox ID="txtAUserName" runat="server" /></p>
<p>省　份：<input name="DropAsheng" value="<%= Asheng %>" /> 城市：<input name="DropAcity" value="<%= ACity %>" /></p>
<p>街　道：<asp:TextBox ID="txtAadd" runat="server" /></p>
<p>邮　编：<asp:TextBox ID="txtAcode" runat="server" /></p>
<p>电　话：<asp:TextBox ID="txtAtel" runat="server" /></p>
<p>手　机：<asp:TextBox ID="txtAmobile" runat="server" /></p>
<p><asp:CheckBox ID="ChkblDefault" runat="server" Text="默认地址" /></p>
<p><asp:Button ID="BtnInsert" runat="server" Text="添加" OnClick="BtnInsert_Click" />
<asp:Button ID="BtnEdit" runat="server" Text="修改" OnClick="BtnEdit_Click" />
<asp:Button ID="BtnDelete" runat="server" Text="删除" OnClick="BtnDelete_Click" /></p>
<uc:bottom ID="PageBottom" runat="server" />
</form>
</body>
</html>
