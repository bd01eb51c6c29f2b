/*
 * Question admin tests against the shared site. They add and edit a question, with the title list
 * on admin_question_modify.aspx following the chosen poll through postbacks. They also search and
 * filter admin_question.aspx by title, and delete one question by link and several by ticked
 * boxes. They rely on the seeded polls, titles and questions, and plant or read rows through
 * Site.Sql.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class QuestionTests
{
    readonly Site site;
    public QuestionTests(Site site) { this.site = site; }

    /// <summary>
    /// Cuts the page down to the named select element, then collects each value="digits" in it,
    /// joined by commas; e.g. options 1 and 2 give "1,2".
    /// </summary>
    static string Options(string page, string select) => string.Join(",", Regex.Matches(Regex.Match(page, "(?s)<select name=\"" + select + "\".*?</select>").Value, "value=\"(\\d+)\"").Select(m => m.Groups[1].Value));

    [Fact]
    public void AddsAndEditsAQuestionUnderATitleOfTheChosenPoll()
    {
        var client = Site.Admin();
        string page = Site.Get(client, "Admin/admin_question_modify.aspx");
        // Posting without a submit button only reloads the form, and the title list follows the
        // chosen poll: poll 2 offers only title 3, while poll 1 offers titles 1 and 2.
        page = Site.PostBack(client, "Admin/admin_question_modify.aspx", page, ("sid", "2"), ("tid", Options(page, "tid").Split(',')[0]), ("question", ""), ("ps", "0"));
        Assert.Equal("3", Options(page, "tid"));
        page = Site.PostBack(client, "Admin/admin_question_modify.aspx", page, ("sid", "1"), ("tid", "3"), ("question", ""), ("ps", "0"));
        Assert.Equal("1,2", Options(page, "tid"));

        Assert.Contains("添加投票问题成功", Site.PostBack(client, "Admin/admin_question_modify.aspx", page, ("sid", "1"), ("tid", "2"), ("question", "一般"), ("ps", "4"), ("Submit1", "提交")));
        // The new row's id is read straight from the database to build the edit URL.
        string id = site.Sql("select id from xh_question where question='一般' and sid=1 and tid=2 and ps=4");
        Assert.Matches("<td>一般</td>\\s*<td>4</td>\\s*<td>网站满意度调查</td>\\s*<td><a href='admin_question.aspx\\?tid=2&key=&page='>你觉得网站速度如何</a>", Site.Get(client, "Admin/admin_question.aspx?tid=2"));

        page = Site.Get(client, "Admin/admin_question_modify.aspx?id=" + id);
        Assert.Contains("<option selected=\"selected\" value=\"2\">你觉得网站速度如何</option>", page);
        // A non-numeric vote count makes the edit refused, so the row keeps its old question and
        // count.
        Site.PostBack(client, "Admin/admin_question_modify.aspx?id=" + id, page, ("sid", "1"), ("tid", "2"), ("question", "还行"), ("ps", "x"), ("Submit1", "提交"));
        Assert.Equal("一般|4", site.Sql("select question, ps from xh_question where id=" + id));
        // The accepted edit also moves the question under title 1.
        Assert.Contains("编辑投票问题成功", Site.PostBack(client, "Admin/admin_question_modify.aspx?id=" + id, page, ("sid", "1"), ("tid", "1"), ("question", "还行"), ("ps", "6"), ("Submit1", "提交")));
        Assert.Equal("1|还行|6", site.Sql("select tid, question, ps from xh_question where id=" + id));
    }

    [Fact]
    public void SearchAndTheTitleFilterNarrowTheList()
    {
        var client = Site.Admin();
        // The key is Chinese text, so it is URL-escaped for the query string.
        string page = Site.Get(client, "Admin/admin_question.aspx?key=" + System.Uri.EscapeDataString("论"));
        Assert.Contains("所有投票问题->搜索结果（论）", page);
        // Only a text cell followed by a numeric count cell is collected, so exactly one seeded
        // question matches the key.
        Assert.Equal("论坛", string.Join(",", Regex.Matches(page, "<td>(\\w+)</td>\\s*<td>\\d+</td>").Select(m => m.Groups[1].Value)));

        page = Site.Get(client, "Admin/admin_question.aspx?tid=3");
        Assert.Contains("标题（旧问题）&nbsp;投票问题", page);
        Assert.Equal("是,否", string.Join(",", Regex.Matches(page, "<td>(\\w+)</td>\\s*<td>\\d+</td>").Select(m => m.Groups[1].Value)));
        // An unknown title id gives just the error text as the whole page.
        Assert.Equal("系统错误！", Site.Get(client, "Admin/admin_question.aspx?tid=999"));

        // A key with & and ' shows as typed and stays whole in the title link.
        site.Sql("insert into xh_question (sid,tid,question) values (2,3,'Q&A''s')");
        // The key is sent escaped as Q%26A%27s; the heading shows it HTML-encoded, and the title
        // link keeps it escaped so the & does not split the query string.
        Assert.Contains("所有投票问题->搜索结果（Q&amp;A&#39;s）", Site.Get(client, "Admin/admin_question.aspx?key=Q%26A%27s"));
        page = Site.Get(client, "Admin/admin_question.aspx?tid=3&key=Q%26A%27s");
        Assert.Contains("投票问题->搜索结果（Q&amp;A&#39;s）", page);
        Assert.Contains("<a href='admin_question.aspx?tid=3&key=Q%26A%27s&page='>旧问题</a>", page);
    }

    [Fact]
    public void DeletesOneQuestionAndTheTickedOnes()
    {
        var client = Site.Admin();
        // One sqlite3 run seeds three rows and prints their ids in insert order, one per line.
        string[] ids = site.Sql("insert into xh_question (sid,tid,question) values (1,1,'d1'),(1,1,'d2'),(1,1,'d3'); select id from xh_question where question like 'd_' order by id").Split('\n');
        Site.Get(client, "Admin/admin_question.aspx?act=del&id=" + ids[0]);
        Assert.Equal("d2,d3", site.Sql("select group_concat(question) from xh_question where question like 'd_'"));

        string page = Site.Get(client, "Admin/admin_question.aspx");
        // Deleting with nothing ticked gives an alert and changes nothing.
        Assert.Contains("未选择任何投票问题", Site.PostBack(client, "Admin/admin_question.aspx", page, ("cmdDel", "删除所选")));
        // XHID is repeated once per ticked box, as a browser posts a checkbox group.
        Site.PostBack(client, "Admin/admin_question.aspx", page, ("XHID", ids[1]), ("XHID", ids[2]), ("cmdDel", "删除所选"));
        Assert.Equal("0", site.Sql("select count(*) from xh_question where question like 'd_'"));
    }
}
