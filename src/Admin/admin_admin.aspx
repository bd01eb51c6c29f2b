<%@ Page language="c#" Inherits="sellerex.Admin.admin_admin" AutoEventWireup="false" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票系统管理</title></head>
<body>
<a href="admin_index.aspx">管理首页</a>
<form id="Form1" method="post" runat="server">
<table>
<tr><th colspan="2">管理员账户</th></tr>
<tr><td>用户名：</td><td><input id="username" type="text" runat="server">
<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="username" ErrorMessage="请输入用户名" /></td></tr>
<tr><td>新密码：</td><td><input id="password" type="password" runat="server">
<asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="password" ErrorMessage="请输入密码" /></td></tr>
<tr><td>确认密码：</td><td><input id="password1" type="password" runat="server">
<asp:RequiredFieldValidator id="RequiredFieldValidator3" runat="server" ControlToValidate="password1" ErrorMessage="请再次输入密码" />
<asp:CompareValidator id="CompareValidator1" runat="server" ControlToValidate="password1" ControlToCompare="password" ErrorMessage="两次输入的密码不一致" /></td></tr>
<tr><td></td><td><input id="cmdModify" type="submit" value="修改" runat="server"></td></tr>
</table>
</form>
</body>
</html>
