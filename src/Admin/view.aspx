<%@ Page language="c#" Inherits="sellerex.Admin.view" AutoEventWireup="false" %>
<html>
<head><meta http-equiv="Content-Type" content="text/html; charset=utf-8"><title>投票结果</title></head>
<body>
<asp:Repeater id="RptTitle" runat="server"><ItemTemplate>
<table border="1" cellpadding="3" cellspacing="0" width="500" align="center">
<tr><th colspan="2"><%# DataBinder.Eval(Container.DataItem, "title") %>（<%# DataBinder.Eval(Container.DataItem, "vcount") %>人投票）</th></tr>
<asp:Repeater id="RptQt" runat="server" DataSource='<%# ((System.Data.DataRowView)Container.DataItem).Row.GetChildRows("myrelation") %>'><ItemTemplate>
<tr><td><%# DataBinder.Eval(Container.DataItem, "[question]") %></td><td><%# DataBinder.Eval(Container.DataItem, "[ps]") %>票</td></tr>
</ItemTemplate></asp:Repeater>
<tr><td>合计</td><td><%# reZps(DataBinder.Eval(Container.DataItem, "id").ToString()) %>票</td></tr>
</table><br>
</ItemTemplate></asp:Repeater>
</body>
</html>
