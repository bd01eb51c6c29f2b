<%@ Page language="c#" Inherits="sellerex.vote" AutoEventWireup="false" ContentType="text/javascript" %>
document.write('<form method="post" action="<%=SystemUrl%>Admin/view.aspx?sid=<%=Request.QueryString["sid"]%>" target="_blank"><table border="0" cellpadding="2">');
<asp:Repeater id="RptTitle" runat="server"><ItemTemplate>
document.write('<tr><td><b><%# DataBinder.Eval(Container.DataItem, "title") %></b><input type="hidden" name="<%# DataBinder.Eval(Container.DataItem, "id") %>" value=""></td></tr>');
<asp:Repeater id="RptQt" runat="server" DataSource='<%# ((System.Data.DataRowView)Container.DataItem).Row.GetChildRows("myrelation") %>'><ItemTemplate>
document.write('<tr><td><input type="checkbox" name="<%# DataBinder.Eval(Container.DataItem, "[tid]") %>" value="<%# DataBinder.Eval(Container.DataItem, "[id]") %>,"><%# DataBinder.Eval(Container.DataItem, "[question]") %></td></tr>');
</ItemTemplate></asp:Repeater>
</ItemTemplate></asp:Repeater>
document.write('<tr><td><input type="submit" name="submit" value="投票"> <a href="<%=SystemUrl%>Admin/view.aspx?sid=<%=Request.QueryString["sid"]%>" target="_blank">查看结果</a></td></tr></table></form>');
document.write('<div align="center"><a href="<%=WebUrl%>" target="_blank"><%=WebName%></a></div>');
