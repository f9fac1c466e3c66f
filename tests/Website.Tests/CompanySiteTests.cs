/*
 * Checks that the company-site pages render their records from the test database, using the shared
 * website host's HTTP client: the blank page's form, the home page's sections, and single-record
 * pages, including one for an ID with no record.
 */
using System.Net.Http;
using Xunit;

namespace Website.Tests
{
    /// <summary>
    /// The "website" collection gives these tests the same WebsiteFixture instance as the other
    /// classes in it, so they share one started web app and its database.
    /// </summary>
    [Collection("website")]
    public class CompanySiteTests
    {
        readonly WebsiteFixture site;
        public CompanySiteTests(WebsiteFixture site) { this.site = site; }

        /// <summary>
        /// Blocks on .Result, so a non-success status surfaces as an AggregateException that wraps
        /// the HttpRequestException.
        /// </summary>
        string Get(string url) => site.Client.GetStringAsync(url).Result;

        [Fact]
        public void BlankPageServesItsForm()
        {
            var html = site.Client.GetStringAsync("Default.2.aspx").Result;
            Assert.Contains("id=\"form1\"", html);
        }

        [Fact]
        public void HomePageShowsIntroductionPicturesCompanyCardsAndNews()
        {
            var html = Get("index.aspx");
            Assert.Matches("<title>\\s*某某科技有限公司\\s*</title>", html);
            Assert.Contains("本公司成立于2005年", html);
            // Counts the picture links with a numeric ID followed directly by an img tag, so the
            // home page must show exactly four pictures.
            Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(html, "href='PicDetails.aspx\\?ID=\\d+'><img").Count);
            Assert.Contains("某市某区某路1号", html);
            Assert.Contains("<a href='Card.aspx?ID=2'>诚信单位</a>", html);
            Assert.Contains("<a href='NewsDetails.aspx?ID=1'>公司网站开通</a>", html);
        }

        /// <summary>
        /// Each row pairs a URL with a fragment of its expected HTML; the ID=999 row checks the
        /// not-found message.
        /// </summary>
        [Theory]
        [InlineData("Card.aspx?ID=2", "2018年获评诚信单位。")]
        [InlineData("Card.aspx?ID=999", "没有找到文章。")]
        [InlineData("Honor.aspx", "高新技术企业&nbsp;&nbsp;2015年获评高新技术企业。</br>诚信单位")]
        [InlineData("NewsDetails.aspx?ID=2", "<p>新一代产品正式发布。</p>")]
        [InlineData("PicDetails.aspx?ID=3", "<img src=\"images/sample.png\"")]
        [InlineData("Company.aspx", "本公司成立于2005年")]
        public void PageShowsItsRecord(string url, string expected)
        {
            Assert.Contains(expected, Get(url));
        }
    }
}
