/*
 * Starts the shop once for the "shop" collection after deleting its database file, so the app
 * creates it again from its script. It also offers request helpers that take an optional cookie,
 * and helpers to read a response's redirect target and session cookie. Tests share this one
 * running instance and its data.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Tests.Shared;
using Xunit;

namespace OnlineFast_FoodShop.Tests
{
    /// <summary>The fast-food shop, started once for the "shop" collection on a fresh database (made from its SQL script).</summary>
    public class ShopFixture : WebHost
    {
        public ShopFixture() : base("OnlineFast_FoodShop", FreshDatabase()) { }

        /// <summary>
        /// Runs as an argument to the base constructor, so the delete happens before `WebHost`
        /// starts the app. `File.Delete` does nothing if the file is already gone.
        /// </summary>
        static string FreshDatabase()
        {
            File.Delete(Path.Combine(Root, "src/OnlineFast_FoodShop/App_Data/FastFoodDataBase.db"));
            return "Home/Index";
        }

        public HttpResponseMessage Post(string path, string form, string cookie = null)
        {
            return Request(HttpMethod.Post, path, cookie, new StringContent(form, null, "application/x-www-form-urlencoded"));
        }

        public HttpResponseMessage GetResponse(string path, string cookie = null) { return Request(HttpMethod.Get, path, cookie); }

        /// <summary>
        /// Blocks on `.Result` until the body has been read.
        /// </summary>
        public string Get(string path, string cookie = null) { return GetResponse(path, cookie).Content.ReadAsStringAsync().Result; }

        /// <summary>
        /// Null when the response carries no `Location` header, that is, when it is not a redirect.
        /// </summary>
        public static string Location(HttpResponseMessage r) { return r.Headers.Location?.ToString(); }

        /// <summary>The session cookie a login sets.</summary>
        public static string Cookie(HttpResponseMessage r)
        {
            IEnumerable<string> values;
            // Keeps only the first `Set-Cookie` header, cut at its first ';'. For example, "a=b;
            // path=/" gives "a=b". Gives null when no such header is present.
            return r.Headers.TryGetValues("Set-Cookie", out values) ? values.First().Split(';')[0] : null;
        }
    }

    /// <summary>
    /// Every class marked `[Collection("shop")]` gets this same fixture instance.
    /// </summary>
    [CollectionDefinition("shop")]
    public class ShopCollection : ICollectionFixture<ShopFixture> { }
}
