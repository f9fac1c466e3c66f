using System;
using System.Collections.Generic;
using System.IO;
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

        /// <summary>Posts a form of the page back to it: the page's hidden fields plus the given fields.</summary>
        public string PostBack(string url, string cookie, params (string, string)[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            foreach (Match m in Regex.Matches(Send(HttpMethod.Get, url, cookie, null), "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
                form.Add(new KeyValuePair<string, string>(m.Groups[1].Value, System.Net.WebUtility.HtmlDecode(m.Groups[2].Value)));
            foreach (var (k, v) in fields) form.Add(new KeyValuePair<string, string>(k, v));
            return Send(HttpMethod.Post, url, cookie, new FormUrlEncodedContent(form));
        }

        public string Send(HttpMethod method, string url, string cookie, HttpContent content)
        {
            var request = new HttpRequestMessage(method, url) { Content = content };
            if (cookie != null) request.Headers.Add("Cookie", cookie);
            using (var r = Client.SendAsync(request).Result)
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
