<%@ Page language="c#" Inherits="sellerex.Admin.admin_question_modify" AutoEventWireup="false" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票系统管理</title></head>
<body>
<a href="admin_index.aspx">管理首页</a>
<form id="Form1" method="post" runat="server">
<table>
<tr><th colspan="2">编辑投票问题</th></tr>
<tr><td>投票主题：</td><td><select id="sid" runat="server" onchange="this.form.submit()"></select>
<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="sid" ErrorMessage="请选择投票主题" /></td></tr>
<tr><td>投票标题：</td><td><select id="tid" runat="server"></select>
<asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="tid" ErrorMessage="请选择投票标题" /></td></tr>
<tr><td>投票问题：</td><td><input id="question" type="text" size="40" runat="server">
<asp:RequiredFieldValidator id="RequiredFieldValidator3" runat="server" ControlToValidate="question" ErrorMessage="请输入投票问题" /></td></tr>
<tr><td>票数：</td><td><input id="ps" type="text" value="0" runat="server">
<asp:RequiredFieldValidator id="RequiredFieldValidator4" runat="server" ControlToValidate="ps" ErrorMessage="请输入票数" />
<asp:RegularExpressionValidator id="RegularExpressionValidator1" runat="server" ControlToValidate="ps" ValidationExpression="\d+" ErrorMessage="票数必须为数字" /></td></tr>
<tr><td></td><td><input id="Submit1" type="submit" value="提交" runat="server"></td></tr>
</table>
</form>
</body>
</html>
