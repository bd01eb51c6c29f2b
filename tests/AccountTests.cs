/*
 * Login and account tests against the shared running site. They check that the seeded account
 * reaches the admin home with its menu links, that a wrong password is refused and every admin
 * page turns away a client that is not logged in, and that a changed name and password on
 * admin_admin.aspx is what works at the next login. The last test writes the seeded row back in a
 * finally block, because the other test classes log in with the seeded account.
 */
using Xunit;

[Collection("site")]
public class AccountTests
{
    /// <summary>
    /// Stored hash of the seeded account's password, written back after the password-change test.
    /// </summary>
    const string SeedPassword = "D0A5FEC832A1855B8EE7277EB83B466CA7D31D24";
    readonly Site site;
    public AccountTests(Site site) { this.site = site; }

    [Fact]
    public void TheSeededAccountLogsInAndReachesTheAdminHome()
    {
        string home = Site.Login(Site.Client(), "admin", "admin");
        foreach (string page in new[] { "admin_subject.aspx", "admin_subject_modify.aspx", "admin_question.aspx", "admin_question_modify.aspx", "admin_admin.aspx" })
            Assert.Contains("href=\"" + page + "\"", home);
    }

    [Fact]
    public void AWrongPasswordIsRefusedAndAdminPagesSendToLogin()
    {
        var client = Site.Client();
        Assert.Contains("用户名或密码错误", Site.Login(client, "admin", "wrong"));
        // After the failed login this client is not logged in, so each admin page answers with
        // nothing but the script that sends the top frame to login.aspx.
        foreach (string page in new[] { "admin_index", "admin_admin", "admin_subject", "admin_subject_modify", "admin_question", "admin_question_modify" })
            Assert.Equal("<script>parent.location='login.aspx'</script>", Site.Get(client, "Admin/" + page + ".aspx"));
    }

    [Fact]
    public void AChangedPasswordIsTheOneThatLogsInNext()
    {
        try
        {
            var client = Site.Admin();
            string page = Site.Get(client, "Admin/admin_admin.aspx");
            Assert.Contains("name=\"username\" id=\"username\" type=\"text\" value=\"admin\"", page);

            // Two refused changes come first, mismatched passwords and then an empty user name;
            // the row still holds the seed values afterwards.
            Site.PostBack(client, "Admin/admin_admin.aspx", page, ("username", "admin"), ("password", "new1"), ("password1", "new2"), ("cmdModify", "修改"));
            Site.PostBack(client, "Admin/admin_admin.aspx", page, ("username", ""), ("password", "new1"), ("password1", "new1"), ("cmdModify", "修改"));
            Assert.Equal("admin|" + SeedPassword, site.Sql("select username, password from xh_config"));

            Assert.Contains("修改管理员信息成功", Site.PostBack(client, "Admin/admin_admin.aspx", page, ("username", "chief"), ("password", "new1"), ("password1", "new1"), ("cmdModify", "修改")));
            // The old credentials now fail and the new pair logs in.
            Assert.Contains("用户名或密码错误", Site.Login(Site.Client(), "admin", "admin"));
            Assert.Contains("admin_subject.aspx", Site.Login(Site.Client(), "chief", "new1"));
        }
        finally { site.Sql("update xh_config set username='admin', password='" + SeedPassword + "'"); }
    }
}
