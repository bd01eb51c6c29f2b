/*
 * Tests for Admin/view.aspx, which counts a ballot posted from the vote.aspx script and shows the
 * results. They cover counting and totals, one vote per address per poll, the AllowView login
 * check, and refusals of bad poll ids. Ballot builds the form a visitor would post, and Counts
 * reads poll 1's question and title tallies.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class ViewTests
{
    readonly Site site;
    public ViewTests(Site site) { this.site = site; }

    // The ballot vote.aspx's form posts: every title's hidden field, the ticked boxes, the button.
    static List<KeyValuePair<string, string>> Ballot(params string[] ticked)
    {
        // Each title's hidden field is always sent, and a checkbox only when its label is among
        // the ticked ones.
        string js = Site.Get(Site.Client(), "vote.aspx?sid=1");
        var form = new List<KeyValuePair<string, string>>();
        foreach (Match m in Regex.Matches(js, "<input type=\"(hidden|checkbox)\" name=\"(\\d+)\" value=\"([^\"]*)\">([^<]*)"))
            if (m.Groups[1].Value == "hidden" || System.Array.IndexOf(ticked, m.Groups[4].Value) >= 0)
                form.Add(new(m.Groups[2].Value, m.Groups[3].Value));
        form.Add(new("submit", "投票"));
        return form;
    }

    string Counts() => site.Sql("select group_concat(ps) from xh_question where sid=1") + "|" + site.Sql("select group_concat(vcount) from xh_title where sid=1");

    [Fact]
    public void CountsABallotAndShowsTheResults()
    {
        // Each question's count is set to its id and each title's to 7. Ticking two questions
        // under the first title then gives 2,2,4,4,5, while that title rises once to 8 and the
        // second title stays at 7.
        site.Sql("delete from xh_ip; update xh_question set ps=id where sid=1; update xh_title set vcount=7 where sid=1");
        string page = Site.Post(Site.Client(), "Admin/view.aspx?sid=1", Ballot("新闻", "论坛"));
        Assert.Equal("2,2,4,4,5|8,7", Counts());
        Assert.Contains("你最常用的栏目（8人投票）", page);
        Assert.Contains("<td>论坛</td><td>4票</td>", page);
        Assert.Contains("<td>合计</td><td>8票</td>", page);
        Assert.Contains("你觉得网站速度如何（7人投票）", page);
        Assert.Contains("<td>合计</td><td>9票</td>", page);
    }

    [Fact]
    public void OneAddressVotesOncePerPollWithinRefuseTime()
    {
        // A vote from this address is planted long before now, so the next vote is accepted and
        // leaves one address row.
        site.Sql("delete from xh_ip; insert into xh_ip (sid,ip,vtime) values (1,'127.0.0.1','2020-01-01 00:00:00')");
        string before = Counts();
        Assert.DoesNotContain("alert", Site.Post(Site.Client(), "Admin/view.aspx?sid=1", Ballot("快")));
        Assert.Equal("1", site.Sql("select count(*) from xh_ip"));
        string after = Counts();
        Assert.NotEqual(before, after);
        // A second ballot right away is refused and the tallies stay unchanged.
        Assert.Contains("你已经投过票了", Site.Post(Site.Client(), "Admin/view.aspx?sid=1", Ballot("快")));
        Assert.Equal(after, Counts());
    }

    [Fact]
    public void AllowViewSendsAVisitorWithoutTheSessionToLogin()
    {
        site.Sql("update xh_config set AllowView=1");
        // The setting is put back in finally, because the other view tests post without a session.
        try { Assert.Contains("location.href='login.aspx'", Site.Get(Site.Client(), "Admin/view.aspx?sid=1")); }
        finally { site.Sql("update xh_config set AllowView=0"); }
    }

    [Theory]
    [InlineData("", "ID号不能为空")]
    [InlineData("x", "ID号必须为数字")]
    [InlineData("99", "不存在或已经被删除")]
    public void RefusesABadPollId(string sid, string alert)
    {
        Assert.Contains(alert, Site.Get(Site.Client(), "Admin/view.aspx?sid=" + sid));
    }
}
