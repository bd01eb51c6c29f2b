<%@ Page language="c#" Inherits="sellerex.Admin.admin_subject" AutoEventWireup="false" %>
<%@ Register TagPrefix="webdiyer" Namespace="Wuqi.Webdiyer" Assembly="sellerex" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票系统管理</title></head>
<body>
<a href="admin_index.aspx">管理首页</a>
<form id="Form1" method="post" runat="server">
<h3><asp:Label id="lblTitle" runat="server" /></h3>
<input id="k" type="text" runat="server"> <input id="cmdSearch" type="submit" value="搜索" runat="server">
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>选择</th><th>投票主题</th><th>到期时间</th><th>状态</th><th>操作</th></tr>
<asp:Repeater id="RptList" runat="server"><ItemTemplate>
<tr><td><input type="checkbox" name="XHID" value="<%# DataBinder.Eval(Container.DataItem, "id") %>"></td>
<td><%# DataBinder.Eval(Container.DataItem, "subject") %></td>
<td><%# DataBinder.Eval(Container.DataItem, "qx") %></td>
<td><%# reInfo(DataBinder.Eval(Container.DataItem, "qx").ToString()) %></td>
<td><a href="admin_subject_modify.aspx?id=<%# DataBinder.Eval(Container.DataItem, "id") %>">编辑</a>
<a href="view.aspx?sid=<%# DataBinder.Eval(Container.DataItem, "id") %>" target="_blank">问题及结果</a>
<a href="admin_subject.aspx?act=delps&id=<%# DataBinder.Eval(Container.DataItem, "id") %>&key=<%= Server.UrlEncode(strK) %>&page=<%= Server.UrlEncode(page) %>" onclick="return confirm('确定清空投票数？')">清空投票</a>
<a href="admin_subject.aspx?act=del&id=<%# DataBinder.Eval(Container.DataItem, "id") %>&key=<%= Server.UrlEncode(strK) %>&page=<%= Server.UrlEncode(page) %>" onclick="return confirm('确定删除？')">删除</a></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<input id="cmdDel" type="submit" value="删除所选" runat="server" onclick="return confirm('确定删除所选的投票主题？')">
<webdiyer:AspNetPager id="AspNetPager1" runat="server" PageSize="10" />
</form>
</body>
</html>
