using Tests.Shared;
using Xunit;

namespace Website.Tests
{
    /// <summary>The website web app, started once for the tests of the "website" collection.</summary>
    public class WebsiteFixture : WebHost
    {
        public WebsiteFixture() : base("website", "Default.2.aspx") { }

        // the bookstore's database starts fresh: the app makes it again from App_Data/Database1.sql
        static WebsiteFixture() { System.IO.File.Delete(BookstoreTests.Database); }
    }

    [CollectionDefinition("website")]
    public class WebsiteCollection : ICollectionFixture<WebsiteFixture> { }
}
