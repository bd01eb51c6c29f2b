/*
 * Poll admin tests against the shared site. They create and edit a poll and check its listed
 * status, and search the list and page through it with the pager control. They also delete polls
 * together with their titles and questions, and reset a poll's votes. NewPoll and Rows set up and
 * check data directly through Site.Sql.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class SubjectTests
{
    readonly Site site;
    public SubjectTests(Site site) { this.site = site; }

    // A poll with a title and a question, straight into the database; returns its id.
    string NewPoll(string subject) => site.Sql(
        "insert into xh_subject (subject,qx) values ('" + subject + "','2099-01-01 00:00:00'); insert into xh_title (sid,title) values (last_insert_rowid(),'t'); " +
        "insert into xh_question (sid,tid,question) select sid,id,'q' from xh_title where id=last_insert_rowid(); select max(id) from xh_subject");

    /// <summary>
    /// Concatenates three counts for one poll id: its subject row, its titles and its questions. A
    /// poll made by NewPoll gives "111" and a fully deleted one gives "000".
    /// </summary>
    string Rows(string sid) => site.Sql("select (select count(*) from xh_subject where id=" + sid + ") || (select count(*) from xh_title where sid=" + sid + ") || (select count(*) from xh_question where sid=" + sid + ")");

    [Fact]
    public void AddsThenEditsAPollAndListsItWithItsStatus()
    {
        var client = Site.Admin();
        string page = Site.Get(client, "Admin/admin_subject_modify.aspx");
        // With no id in the URL the page adds a new poll; its far-off expiry lists it as normal.
        Assert.Contains("编辑投票主题成功", Site.PostBack(client, "Admin/admin_subject_modify.aspx", page, ("subject", "新增主题"), ("qx", "2098-05-01 00:00:00"), ("submit", "提交")));
        string id = site.Sql("select id from xh_subject where subject='新增主题'");
        Assert.Matches("<td>新增主题</td>\\s*<td>2098-05-01 00:00:00</td>\\s*<td>正常</td>", Site.Get(client, "Admin/admin_subject.aspx"));

        page = Site.Get(client, "Admin/admin_subject_modify.aspx?id=" + id);
        Assert.Contains("value=\"新增主题\"", page);
        // A past expiry turns the listed status into the red expired mark.
        Site.PostBack(client, "Admin/admin_subject_modify.aspx?id=" + id, page, ("subject", "改过的主题"), ("qx", "2001-01-01 00:00:00"), ("submit", "提交"));
        Assert.Equal("改过的主题|2001-01-01 00:00:00", site.Sql("select subject, qx from xh_subject where id=" + id));
        Assert.Matches("<td>改过的主题</td>\\s*<td>2001-01-01 00:00:00</td>\\s*<td><font color='red'>到期</font></td>", Site.Get(client, "Admin/admin_subject.aspx"));
    }

    [Fact]
    public void SearchNarrowsTheListAndThePagerShowsTheNextPage()
    {
        // Twelve matching polls at ten rows a page give a first page of 1 to 10 and a second of 11
        // and 12.
        for (int i = 1; i <= 12; i++) NewPoll("分页" + i);
        var client = Site.Admin();
        string page = Site.Get(client, "Admin/admin_subject.aspx?key=" + System.Uri.EscapeDataString("分页"));
        Assert.Contains("搜索结果（分页）", page);
        // A & in the key comes back HTML-encoded in the heading.
        Assert.Contains("搜索结果（R&amp;D）", Site.Get(client, "Admin/admin_subject.aspx?key=R%26D"));
        var first = Regex.Matches(page, "<td>(分页\\d+)</td>").Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(Enumerable.Range(1, 10).Select(i => "分页" + i), first);

        Assert.Contains("__doPostBack('AspNetPager1','2')", page);
        // The pager posts back by naming itself in __EVENTTARGET, with the page number in
        // __EVENTARGUMENT; the key stays in the URL, so the second page is still filtered.
        page = Site.PostBack(client, "Admin/admin_subject.aspx?key=" + System.Uri.EscapeDataString("分页"), page, ("__EVENTTARGET", "AspNetPager1"), ("__EVENTARGUMENT", "2"));
        Assert.Equal(new[] { "分页11", "分页12" }, Regex.Matches(page, "<td>(分页\\d+)</td>").Select(m => m.Groups[1].Value));
        Assert.Contains("<b>2</b>", page);
    }

    [Fact]
    public void DeletesPollsWithTheirTitlesAndQuestionsAndResetsVotes()
    {
        var client = Site.Admin();
        string one = NewPoll("删一"), two = NewPoll("删二"), three = NewPoll("删三");
        // Deleting by link removes only that poll's rows, and the second poll is untouched.
        Site.Get(client, "Admin/admin_subject.aspx?act=del&id=" + one);
        Assert.Equal("000", Rows(one));
        Assert.Equal("111", Rows(two));

        string page = Site.Get(client, "Admin/admin_subject.aspx");
        Assert.Contains("未选择任何投票主题", Site.PostBack(client, "Admin/admin_subject.aspx", page, ("cmdDel", "删除所选")));
        Site.PostBack(client, "Admin/admin_subject.aspx", page, ("XHID", two), ("XHID", three), ("cmdDel", "删除所选"));
        Assert.Equal("000000", Rows(two) + Rows(three));

        // Plants votes on seeded poll 1, as question counts, title totals and a recorded address,
        // so the reset has something to clear.
        site.Sql("update xh_question set ps=3 where sid=1; update xh_title set vcount=3 where sid=1; insert into xh_ip (sid,ip,vtime) values (1,'10.0.0.1','2020-01-01')");
        Site.Get(client, "Admin/admin_subject.aspx?act=delps&id=1");
        // The three selects print one line each, and these are joined with | for a single
        // comparison.
        Assert.Equal("0|0|0", site.Sql("select max(ps) from xh_question where sid=1; select max(vcount) from xh_title where sid=1; select count(*) from xh_ip where sid=1").Replace("\n", "|"));
    }
}
