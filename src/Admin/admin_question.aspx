<%@ Page language="c#" Inherits="sellerex.Admin.admin_question" AutoEventWireup="false" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="sellerex" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票系统管理</title></head>
<body>
<a href="admin_index.aspx">管理首页</a>
<form id="Form1" method="post" runat="server">
<h3><asp:Label id="lblTitle" runat="server" /></h3>
<input id="k" type="text" runat="server"> <input id="cmdSearch" type="submit" value="搜索" runat="server">
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>选择</th><th>投票问题</th><th>票数</th><th>投票主题</th><th>投票标题</th><th>操作</th></tr>
<asp:Repeater id="RptList" runat="server"><ItemTemplate>
<tr><td><input type="checkbox" name="XHID" value="<%# DataBinder.Eval(Container.DataItem, "id") %>"></td>
<td><%# DataBinder.Eval(Container.DataItem, "question") %></td>
<td><%# DataBinder.Eval(Container.DataItem, "ps") %></td>
<td><%# reSubject(DataBinder.Eval(Container.DataItem, "sid").ToString()) %></td>
<td><%# reTitle(DataBinder.Eval(Container.DataItem, "tid").ToString()) %></td>
<td><a href="admin_question_modify.aspx?id=<%# DataBinder.Eval(Container.DataItem, "id") %>">编辑</a>
<a href="admin_question.aspx?act=del&id=<%# DataBinder.Eval(Container.DataItem, "id") %>&key=<%= Server.UrlEncode(strK) %>&page=<%= Server.UrlEncode(page) %>" onclick="return confirm('确定删除？')">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<input id="cmdDel" type="submit" value="删除所选" runat="server" onclick="return confirm('确定删除所选的投票问题？')">
<webdiyer:AspNetPager id="AspNetPager1" runat="server" PageSize="10" />
</form>
</body>
</html>
