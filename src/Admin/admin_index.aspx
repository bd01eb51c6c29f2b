<%@ Page language="c#" Inherits="sellerex.Admin.admin_index" AutoEventWireup="false" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票系统管理</title></head>
<body>
<h3>投票系统管理</h3>
<ul>
<li><a href="admin_subject.aspx">投票主题管理</a></li>
<li><a href="admin_subject_modify.aspx">添加投票主题</a></li>
<li><a href="admin_question.aspx">投票问题管理</a></li>
<li><a href="admin_question_modify.aspx">添加投票问题</a></li>
<li><a href="admin_admin.aspx">管理员账户</a></li>
</ul>
</body>
</html>
