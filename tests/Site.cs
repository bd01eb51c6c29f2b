using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// Starts the site as run.sh does, with a fresh database, and drives it over HTTP on 127.0.0.1.
public class Site : IDisposable
{
    public const string Url = "http://127.0.0.1:8080/";
    static readonly string Root = FindRoot();

    public Site()
    {
        Run("bash", "run.sh fresh");
        using var client = new HttpClient();
        for (int i = 0; i < 120; i++, Thread.Sleep(1000))
        {
            try { if (client.GetAsync(Url + "vote.aspx?sid=1").Result.IsSuccessStatusCode) return; }
            catch (AggregateException) { }
        }
        throw new Exception("the site did not answer on " + Url);
    }

    public void Dispose() => Run("bash", "run.sh stop");

    static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "sellerex.csproj"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    static string Run(string file, string args, string input = null)
    {
        var start = new ProcessStartInfo(file, args) { WorkingDirectory = Root, RedirectStandardOutput = true, RedirectStandardInput = input != null };
        using var process = Process.Start(start);
        if (input != null) { process.StandardInput.Write(input); process.StandardInput.Close(); }
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        if (process.ExitCode != 0) throw new Exception(file + " " + args + " exited " + process.ExitCode);
        return output.Trim();
    }

    // Reads or changes the site's database directly, for setting up a case and checking its result.
    public string Sql(string sql) => Run("sqlite3", "src/App_Data/sellerex.db", sql);

    public static HttpClient Client() =>
        new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true }) { BaseAddress = new Uri(Url) };

    public static string Get(HttpClient client, string path) => client.GetStringAsync(path).Result;

    public static string Post(HttpClient client, string path, IEnumerable<KeyValuePair<string, string>> fields) =>
        client.PostAsync(path, new FormUrlEncodedContent(fields)).Result.Content.ReadAsStringAsync().Result;

    // Posts a WebForms page back as a browser does: its hidden state fields, with the given ones put in.
    public static string PostBack(HttpClient client, string path, string page, params (string, string)[] fields)
    {
        var form = new List<KeyValuePair<string, string>>();
        foreach (Match m in Regex.Matches(page, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
            if (!Array.Exists(fields, f => f.Item1 == m.Groups[1].Value)) form.Add(new(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value)));
        foreach (var (name, value) in fields) form.Add(new(name, value));
        return Post(client, path, form);
    }

    // Logs in through login.aspx and returns the page it ends on.
    public static string Login(HttpClient client, string user, string password) =>
        PostBack(client, "Admin/login.aspx", Get(client, "Admin/login.aspx"), ("username", user), ("password", password), ("cmdLogin", "登录"));

    // A client logged in with the seeded account.
    public static HttpClient Admin()
    {
        var client = Client();
        Assert.Contains("admin_subject.aspx", Login(client, "admin", "admin"));
        return client;
    }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }
