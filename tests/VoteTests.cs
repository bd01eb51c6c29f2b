/*
 * Tests for vote.aspx, which returns a poll as script lines that write its form. Each line has to
 * be a document.write call, and the form posts to Admin/view.aspx with the poll id. Each title and
 * question carries the field names and values view.aspx reads, and a bad, missing or expired poll
 * id yields one written red notice instead.
 */
using Xunit;

[Collection("site")]
public class VoteTests
{
    [Fact]
    public void WritesThePollAsScriptWithTheFieldsViewReads()
    {
        string js = Site.Get(Site.Client(), "vote.aspx?sid=1");
        foreach (string line in js.Split('\n'))
            Assert.True(line.Trim() == "" || line.StartsWith("document.write('"), line);
        Assert.Contains("action=\"" + Site.Url + "Admin/view.aspx?sid=1\"", js);
        Assert.Contains("<b>你最常用的栏目</b><input type=\"hidden\" name=\"1\" value=\"\">", js);
        Assert.Contains("<input type=\"checkbox\" name=\"1\" value=\"2,\">下载", js);
        Assert.Contains("<input type=\"checkbox\" name=\"2\" value=\"5,\">慢", js);
        Assert.Contains("name=\"submit\" value=\"投票\"", js);
    }

    [Theory]
    [InlineData("", "参数sid不能为空值")]
    [InlineData("abc", "参数sid必须为数字")]
    [InlineData("99", "参数sid记录不存在")]
    [InlineData("2", "该主题已经到期")]
    public void RefusesABadOrExpiredPollWithARedNotice(string sid, string notice)
    {
        string js = Site.Get(Site.Client(), "vote.aspx?sid=" + sid);
        Assert.StartsWith("document.write('<div align=center><font color=red>" + notice, js.Trim());
    }
}
