<%@ Page language="c#" Inherits="sellerex.Admin.login" AutoEventWireup="false" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票系统管理</title></head>
<body>
<form id="Form1" method="post" runat="server">
<table align="center">
<tr><th colspan="2">管理员登录</th></tr>
<tr><td>用户名：</td><td><input id="username" type="text" runat="server"></td></tr>
<tr><td>密码：</td><td><input id="password" type="password" runat="server"></td></tr>
<tr><td></td><td><input id="cmdLogin" type="submit" value="登录" runat="server"></td></tr>
</table>
</form>
</body>
</html>
