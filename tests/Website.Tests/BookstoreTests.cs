using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Tests.Shared;
using Xunit;

namespace Website.Tests
{
    /// <summary>The bookstore (Home, Client and Admin controllers) over HTTP; each test is one visitor with its own cookies.</summary>
    [Collection("website")]
    public class BookstoreTests
    {
        public static readonly string Database = Path.Combine(WebHost.Root, "src/website/App_Data/Database1.sqlite");
        readonly WebsiteFixture site;
        readonly Dictionary<string, string> cookies = new Dictionary<string, string>();
        public BookstoreTests(WebsiteFixture site) { this.site = site; }

        string Cookie => cookies.Count > 0 ? string.Join("; ", cookies.Select(c => c.Key + "=" + c.Value)) : null;

        string Send(HttpMethod method, string url, HttpContent content = null)
        {
            using (var response = site.Request(method, url, Cookie, content))
            {
                if (response.Headers.TryGetValues("Set-Cookie", out var set))
                    foreach (var pair in set.Select(c => c.Split(';')[0].Split('=', 2))) cookies[pair[0]] = pair[1];
                var body = response.Content.ReadAsStringAsync().Result;
                Assert.True(response.StatusCode == HttpStatusCode.OK, url + ": " + body);
                return body;
            }
        }

        string Get(string url) => Send(HttpMethod.Get, url);

        string Post(string url, params string[] fields) =>
            Send(HttpMethod.Post, url, new FormUrlEncodedContent(Enumerable.Range(0, fields.Length / 2)
                .Select(i => new KeyValuePair<string, string>(fields[2 * i], fields[2 * i + 1]))));

        static string Token(string html) =>
            Regex.Match(html, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value;

        static string Page(string html) => html.Substring(html.IndexOf("id=\"main\""));

        void LogInAsAdmin() => Assert.Contains("Admin menu", Post("Admin/find", "Name", "admin", "Password", "admin123"));

        static long Scalar(string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + Database))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                return (long)command.ExecuteScalar();
            }
        }

        [Fact]
        public void HomePageShowsCatagoriesTwoToFiveAndFourPublishersByRating()
        {
            var html = Page(Get("Home/home"));
            var list = Regex.Match(html, "id=\"catagories\">(.*?)</ul>").Groups[1].Value;
            Assert.Equal(new[] { "Fiction", "Science", "History", "Computing" }, Regex.Matches(list, ">([^<]+)</a>").Select(m => m.Groups[1].Value));
            list = Regex.Match(html, "id=\"publishers\">(.*?)</ul>").Groups[1].Value;
            Assert.Equal(new[] { "Springer", "Wiley", "Oxford", "Pearson" }, Regex.Matches(list, ">([^<]+)</a>").Select(m => m.Groups[1].Value));
        }

        [Theory]
        [InlineData("Home/show_c/Fiction", "Animal Farm", "SPQR")]
        [InlineData("Home/show_a/Hawking", "A Brief History of Time", "1984")]
        [InlineData("Home/show_p/Pearson", "The Art of Computer Programming", "1984")]
        public void BooksByCatagoryAuthorAndPublisher(string url, string found, string other)
        {
            var html = Page(Get(url));
            Assert.Contains(found, html);
            Assert.DoesNotContain(other, html);
        }

        [Theory]
        [InlineData("Home")]
        [InlineData("Client")]
        [InlineData("Admin")]
        public void AdvancedSearchMatchesAllFourFields(string controller)
        {
            Assert.Contains("name=\"Title\"", Get(controller + "/advance"));
            var found = Page(Post(controller + "/advance_s", "Catagory", "Science", "Author", "Hawking", "Publisher", "Oxford", "Title", "A Brief History of Time"));
            Assert.Contains("A Brief History of Time", found);
            var none = Page(Post(controller + "/advance_s", "Catagory", "Science", "Author", "Knuth", "Publisher", "Oxford", "Title", "A Brief History of Time"));
            Assert.DoesNotContain("A Brief History of Time", none);
        }

        [Fact]
        public void SignUpValidatesStoresAndTakesTheName()
        {
            var token = Token(Get("Client/signUp"));
            Assert.Equal("true", Get("Client/CheckUserName?Name=carol"));
            var invalid = Post("Client/sign", "__RequestVerificationToken", token, "Name", "carol", "Password", "pw", "Email", "", "Phone", "5", "Address", "");
            Assert.Contains("Field can&#39;t be empty", invalid);
            Assert.Contains("Enter Address", invalid);
            Assert.Equal("true", Get("Client/CheckUserName?Name=carol"));
            var valid = Post("Client/sign", "__RequestVerificationToken", token, "Name", "carol", "Password", "pw", "Email", "c@example.com", "Phone", "5", "Address", "1 Road");
            Assert.Contains("action=\"/Client/find\"", valid);
            Assert.Equal("false", Get("Client/CheckUserName?Name=carol"));
        }

        [Fact]
        public void CustomerLogin()
        {
            Assert.Contains("Invalid Username or Password", Post("Client/find", "Name", "ali", "Password", "wrong"));
            Assert.Contains("/Client/Buy_Book/1", Post("Client/find", "Name", "ali", "Password", "1234"));
        }

        [Fact]
        public void BuyBookChangesStockRatingAndCart()
        {
            long stock = Scalar("SELECT Quantity FROM Book WHERE Id = 1"), rating = Scalar("SELECT Rating FROM Publisher WHERE Name = 'Penguin'");
            Post("Client/find", "Name", "ali", "Password", "1234");
            Assert.Contains("/Client/Buy/1", Get("Client/Buy_Book/1"));
            var books = Get("Client/Buy/1");
            Assert.Contains("<span id=\"cart\">1</span>", books);
            Assert.Contains("<span id=\"price\">300</span>", books);
            Assert.Equal(stock - 1, Scalar("SELECT Quantity FROM Book WHERE Id = 1"));
            Assert.Equal(rating + 1, Scalar("SELECT Rating FROM Publisher WHERE Name = 'Penguin'"));
            Assert.Contains("/Client/Remove_Book/1", Get("Client/cart"));
        }

        [Fact]
        public void RemoveBookAndEndOrderSavesAmount()
        {
            Post("Client/find", "Name", "ali", "Password", "1234");
            Get("Client/Buy/1");
            Get("Client/Buy/2");
            var cart = Page(Get("Client/Remove_Book/1"));
            Assert.DoesNotContain("1984", cart);
            Assert.Contains("Animal Farm", cart);
            Assert.Contains("action=\"/Client/find\"", Get("Client/End"));
            Assert.Equal(200, Scalar("SELECT Amount FROM Orders ORDER BY Id DESC LIMIT 1"));
        }

        [Fact]
        public void SearchListsTheMatchingBooksAndCommentAnswers()
        {
            var byName = Page(Post("Client/search", "Search", "Animal Farm", "Type", "Name"));
            Assert.Contains("Animal Farm</a>", byName);
            Assert.DoesNotContain("1984", byName);
            var byPrice = Page(Post("Client/search", "Search", "450", "Type", "Price"));
            Assert.Contains("A Brief History of Time</a>", byPrice);
            Assert.DoesNotContain("Animal Farm", byPrice);
            Assert.DoesNotContain("/Client/R_Book/", Page(Post("Client/search", "Search", "No such book", "Type", "Name")));
            Assert.Equal("hinice", Get("Client/comment?comment=nice"));
            Assert.Equal("hi1 &lt; 2 &amp; 3", Get("Client/comment?comment=1%20%3C%202%20%26%203"));
        }

        [Fact]
        public void AfterSignOutBuyAddsNothingToTheOrderThatWasOpenAndTheCartStartsEmpty()
        {
            Post("Client/find", "Name", "ali", "Password", "1234");
            Get("Client/Buy/2");
            long order = Scalar("SELECT max(Id) FROM Orders"), details = Scalar($"SELECT count(*) FROM OrderDetail WHERE Oid = {order}");
            Assert.Contains("action=\"/Client/find\"", Get("Client/signout"));
            Assert.Contains("action=\"/Client/find\"", Get("Client/Buy/2"));
            Assert.Equal(details, Scalar($"SELECT count(*) FROM OrderDetail WHERE Oid = {order}"));
            Post("Client/find", "Name", "ali", "Password", "1234");
            var books = Get("Client/books");
            Assert.Contains("<span id=\"cart\">0</span>", books);
            Assert.Contains("<span id=\"price\">0</span>", books);
        }

        [Fact]
        public void CartIsEachVisitorsOwnAndAVisitorNotLoggedInIsSentToTheLogin()
        {
            var customer = new BookstoreTests(site);
            customer.Post("Client/find", "Name", "ali", "Password", "1234");
            Assert.Contains("<span id=\"price\">300</span>", customer.Get("Client/Buy/1"));
            var books = Get("Client/books");
            Assert.Contains("<span id=\"cart\">0</span>", books);
            Assert.Contains("<span id=\"price\">0</span>", books);
            long details = Scalar("SELECT count(*) FROM OrderDetail");
            Assert.Contains("action=\"/Client/find\"", Get("Client/Buy/1"));
            Assert.Contains("action=\"/Client/find\"", Get("Client/End"));
            Assert.Equal(details, Scalar("SELECT count(*) FROM OrderDetail"));
        }

        [Fact]
        public void BookOutOfStockIsNotSold()
        {
            Scalar("UPDATE Book SET Quantity = 0 WHERE Id = 3 RETURNING Quantity");
            try
            {
                Post("Client/find", "Name", "ali", "Password", "1234");
                Get("Client/Buy_Book/3");
                Assert.Contains("out of stock", Get("Client/Buy/3"));
                Assert.Equal(0, Scalar("SELECT Quantity FROM Book WHERE Id = 3"));
                Assert.Contains("<span id=\"cart\">0</span>", Get("Client/books"));
            }
            finally { Scalar("UPDATE Book SET Quantity = 7 WHERE Id = 3 RETURNING Quantity"); }
        }

        [Fact]
        public void AdminLogin()
        {
            Assert.Contains("Invalid Username or Password", Post("Admin/find", "Name", "admin", "Password", "wrong"));
            Assert.Contains("Admin menu", Post("Admin/find", "Name", "admin", "Password", "admin123"));
        }

        [Fact]
        public void AdminChangesNeedTheAdminLoginAndEditTakesAPostWithToken()
        {
            var token = Token(Get("Admin/EditBook/4"));
            string[] edit = { "__RequestVerificationToken", token, "Id", "4", "Name", "Changed", "Price", "1", "Quantity", "1",
                "Catagory", "Computing", "Author", "Knuth", "Publisher", "Pearson" };
            Assert.Contains("Admin login", Post("Admin/Edit", edit));
            Assert.Contains("Admin login", Post("Admin/add_c", "__RequestVerificationToken", token, "Name", "Drama"));
            Assert.Contains("Admin login", Post("Admin/DeleteB", "__RequestVerificationToken", token, "Id", "4"));
            LogInAsAdmin();
            using (var r = site.Request(HttpMethod.Get, "Admin/Edit?Id=4&Name=Changed&Price=1", Cookie)) Assert.NotEqual(HttpStatusCode.OK, r.StatusCode);
            using (var r = site.Request(HttpMethod.Post, "Admin/Edit", Cookie, new FormUrlEncodedContent(new Dictionary<string, string> { ["Id"] = "4", ["Name"] = "Changed" })))
                Assert.NotEqual(HttpStatusCode.OK, r.StatusCode);
            Get("Admin/signout");
            Assert.Contains("Admin login", Post("Admin/Edit", edit));
            Assert.Equal(0, Scalar("SELECT count(*) FROM Book WHERE Name = 'Changed'") + Scalar("SELECT count(*) FROM Catagory WHERE Name = 'Drama'"));
            Assert.Equal(1, Scalar("SELECT count(*) FROM Book WHERE Id = 4"));
        }

        [Fact]
        public void AdminAddsBookWithPictureAndOnlyImagesAreSaved()
        {
            LogInAsAdmin();
            var token = Token(Get("Admin/add"));
            MultipartFormDataContent Form(string book, string file)
            {
                var form = new MultipartFormDataContent();
                foreach (var (name, value) in new[] { ("__RequestVerificationToken", token), ("Name", book), ("Price", "500"),
                    ("Quantity", "6"), ("Catagory", "Fiction"), ("Author", "Orwell"), ("Publisher", "Oxford") })
                    form.Add(new StringContent(value), name);
                form.Add(new ByteArrayContent(new byte[] { 1, 2, 3 }), "picture", file);
                return form;
            }
            var picture = Path.Combine(WebHost.Root, "src/website/image/dune-test.png");
            var text = Path.ChangeExtension(picture, ".txt");
            try
            {
                Assert.Contains("Admin menu", Send(HttpMethod.Post, "Admin/add_b", Form("Dune", "dune-test.png")));
                Assert.Equal(3, File.ReadAllBytes(picture).Length);
                Assert.Contains("Dune", Page(Get("Home/books")));
                Assert.Contains("picture was not saved", Send(HttpMethod.Post, "Admin/add_b", Form("Emma", "dune-test.txt")));
                Assert.False(File.Exists(text));
            }
            finally { File.Delete(picture); File.Delete(text); }
        }

        [Fact]
        public void AdminAddsCatagoryPublisherAndAuthor()
        {
            LogInAsAdmin();
            var token = Token(Get("Admin/catagory"));
            Post("Admin/add_c", "__RequestVerificationToken", token, "Name", "Poetry");
            Post("Admin/add_p", "__RequestVerificationToken", token, "Name", "Acme", "Rating", "9");
            Post("Admin/add_a", "__RequestVerificationToken", token, "Name", "Tolkien");
            var html = Get("Home/books");
            Assert.Contains("/Home/show_c/Poetry", html);
            Assert.Contains("/Home/show_p/Acme", html);
            Assert.Contains("/Home/show_a/Tolkien", html);
        }

        [Fact]
        public void AdminDeletesBook()
        {
            LogInAsAdmin();
            var token = Token(Get("Admin/DeleteBook/5"));
            Assert.DoesNotContain("SPQR", Page(Post("Admin/DeleteB", "__RequestVerificationToken", token, "Id", "5")));
            Assert.Equal(0, Scalar("SELECT count(*) FROM Book WHERE Id = 5"));
        }

        [Fact]
        public void AdminEditsBook()
        {
            LogInAsAdmin();
            var form = Get("Admin/EditBook/4");
            Assert.Contains("value=\"900\"", form);
            var list = Post("Admin/Edit", "__RequestVerificationToken", Token(form), "Id", "4", "Name", "The Art of Computer Programming", "Price", "950", "Quantity", "2",
                "Catagory", "", "Author", "Knuth", "Publisher", "Pearson");
            Assert.Contains("The Art of Computer Programming</a> (950, 2)", list);
            Assert.Contains("Animal Farm</a>", Page(Post("Client/search", "Search", "Animal Farm", "Type", "Name")));
        }

        [Fact]
        public void ContactMessageStoredOrFormRedisplayed()
        {
            Assert.Contains("Enter Message", Post("Home/add_contact", "Name", "Sam", "Email", "sam@example.com", "Message", ""));
            Assert.Contains("Welcome to the bookstore", Post("Home/add_contact", "Name", "Sam", "Email", "sam@example.com", "Message", "Hello"));
            Assert.Equal(1, Scalar("SELECT count(*) FROM Contact WHERE Message = 'Hello'"));
        }
    }
}
