using Tests.Shared;
using Xunit;

namespace Website.Tests
{
    /// <summary>The website web app, started once for the tests of the "website" collection.</summary>
    public class WebsiteFixture : WebHost
    {
        public WebsiteFixture() : base("website", "Default.2.aspx") { }
    }

    [CollectionDefinition("website")]
    public class WebsiteCollection : ICollectionFixture<WebsiteFixture> { }
}
