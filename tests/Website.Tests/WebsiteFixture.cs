using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Tests.Shared;
using Xunit;

namespace Website.Tests
{
    /// <summary>The website web app, started once for the tests of the "website" collection,
    /// with the SQL Server stand-in on a free port and a fresh company-site database.</summary>
    public class WebsiteFixture : WebHost
    {
        static readonly string Db = Path.Combine(Root, "run", $"tests-{Guid.NewGuid():N}.db");

        public WebsiteFixture() : base("website", "Default.2.aspx", new Dictionary<string, string>
            { ["SQL_PORT"] = FreePort().ToString(), ["SQL_DB"] = Db }) { }

        // the bookstore's database starts fresh: the app makes it again from App_Data/Database1.sql
        static WebsiteFixture() { System.IO.File.Delete(BookstoreTests.Database); }

        /// <summary>Logs in through admin/index.aspx; the session cookie, or null when refused.</summary>
        public string Login(string username, string pwd)
        {
            var html = Send(HttpMethod.Get, "admin/index.aspx", null, null);
            using (var r = Client.PostAsync("admin/index.aspx", Form(html, ("username", username), ("pwd", pwd))).Result)
                return r.Headers.Location?.ToString() == "/admin/main.html" ? r.Headers.GetValues("Set-Cookie").First().Split(';')[0] : null;
        }

        /// <summary>Posts the page back: the hidden fields of its html (or of a fresh GET) and the given fields.</summary>
        public string PostBack(string url, string cookie, params (string, string)[] fields) =>
            Post(url, cookie, Send(HttpMethod.Get, url, cookie, null), fields);

        public string Post(string url, string cookie, string html, params (string, string)[] fields) =>
            Send(HttpMethod.Post, url, cookie, Form(html, fields));

        static FormUrlEncodedContent Form(string html, params (string, string)[] fields)
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            foreach (var (k, v) in fields) form[k] = v;
            return new FormUrlEncodedContent(form);
        }

        /// <summary>The body, or "Location: URL" for a redirect.</summary>
        public string Send(HttpMethod method, string url, string cookie, HttpContent content)
        {
            using (var r = Request(method, url, cookie, content))
                return r.Headers.Location != null ? "Location: " + r.Headers.Location : r.Content.ReadAsStringAsync().Result;
        }

        public override void Dispose()
        {
            base.Dispose();
            File.Delete(Db);
        }
    }

    [CollectionDefinition("website")]
    public class WebsiteCollection : ICollectionFixture<WebsiteFixture> { }
}
