using Xunit;

namespace Website.Tests
{
    [Collection("website")]
    public class CompanySiteTests
    {
        readonly WebsiteFixture site;
        public CompanySiteTests(WebsiteFixture site) { this.site = site; }

        [Fact]
        public void BlankPageServesItsForm()
        {
            var html = site.Client.GetStringAsync("Default.2.aspx").Result;
            Assert.Contains("id=\"form1\"", html);
        }
    }
}
