<%@ Page language="c#" Inherits="sellerex.Admin.admin_subject_modify" AutoEventWireup="false" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票系统管理</title></head>
<body>
<a href="admin_index.aspx">管理首页</a>
<form id="Form1" method="post" runat="server">
<table>
<tr><th colspan="2">编辑投票主题</th></tr>
<tr><td>投票主题：</td><td><input id="subject" type="text" size="40" runat="server">
<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="subject" ErrorMessage="请输入投票主题" /></td></tr>
<tr><td>到期时间：</td><td><input id="qx" type="text" runat="server">
<asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="qx" ErrorMessage="请输入到期时间" /></td></tr>
<tr><td></td><td><input id="submit" type="submit" value="提交" runat="server"></td></tr>
</table>
</form>
</body>
</html>
