/*
 * These tests exercise the shop over HTTP against the shared running instance: category lists and
 * search redirects, user and admin logins, admin product and user edits, and the cart. Outcomes
 * are read from redirect targets and from substrings of the returned HTML. Because the database is
 * shared across tests, tests that change data register their own users, or find the ids they need
 * with regexes. Admin and customer rights rest on the session cookie a login returns.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace OnlineFast_FoodShop.Tests
{
    [Collection("shop")]
    public class ShopTests
    {
        readonly ShopFixture shop;
        /// <summary>
        /// xUnit passes in the collection's single `ShopFixture`.
        /// </summary>
        public ShopTests(ShopFixture shop) { this.shop = shop; }

        [Theory]
        [InlineData("Products/Burgers", "Zinger Burger", "Fajita Pizza")]
        [InlineData("Products/Pizza", "Fajita Pizza", "Zinger Burger")]
        [InlineData("Products/Fries", "Masala Fries", "Family Deal")]
        [InlineData("Products/Deals", "Family Deal", "Masala Fries")]
        public void ProductListShowsItsCategory(string path, string shown, string notShown)
        {
            // Raw HTML substring checks: the page's own category shows up, and another category's
            // dish does not.
            var html = shop.Get(path);
            Assert.Contains(shown, html);
            Assert.DoesNotContain(notShown, html);
        }

        [Theory]
        [InlineData("Burger", "/Products/Burgers")]
        [InlineData("Pizza", "/Products/Pizza")]
        [InlineData("Fries", "/Products/Fries")]
        [InlineData("Deal", "/Products/Deals")]
        [InlineData("Salad", "/")]
        public void SearchGoesToTheCategoryList(string category, string location)
        {
            // An unknown category such as "Salad" is redirected to the home page "/".
            Assert.Equal(location, ShopFixture.Location(shop.Post("Home/Search", "Category=" + category)));
        }

        [Fact]
        public void RegisteredUserCanLogIn()
        {
            // The registration response is not checked. The email check and the login redirect
            // show that the account was stored.
            shop.Post("User/AddRegisterInfo", "name=Sara&address=5+Canal+Road&email=sara%40example.com&password=sara1&phoneno=0311");
            Assert.Equal("true", shop.Get("User/checkEmail?email=sara%40example.com"));
            Assert.Equal("/", ShopFixture.Location(shop.Post("User/AddLoginInfo", "email=sara%40example.com&password=sara1")));
        }

        [Fact]
        public void LoginSendsEachKindOfUserOnItsWay()
        {
            // The seeded customer's correct password redirects to "/" and sets a session cookie. A
            // wrong password goes back to "/User/Login".
            var known = shop.Post("User/AddLoginInfo", "email=ali%40example.com&password=ali123");
            Assert.Equal("/", ShopFixture.Location(known));
            Assert.NotNull(ShopFixture.Cookie(known));
            Assert.Equal("/User/Login", ShopFixture.Location(shop.Post("User/AddLoginInfo", "email=ali%40example.com&password=wrong")));
            // The seeded admin account logging in through the user form is sent to the admin
            // product page.
            Assert.Equal("/Admin/Product", ShopFixture.Location(shop.Post("User/AddLoginInfo", "email=admin%40shop.example&password=ADMIN_PASSWORD_PLACEHOLDER")));
        }

        [Fact]
        public void CheckEmailTellsKnownFromUnknown()
        {
            Assert.Equal("true", shop.Get("User/checkEmail?email=ali%40example.com"));
            Assert.Equal("false", shop.Get("User/checkEmail?email=nobody%40example.com"));
        }

        [Fact]
        public void AdminLogin()
        {
            // The admin form checks a separate account. A wrong password returns to
            // "/Admin/Login".
            Assert.Equal("/Admin/Product", ShopFixture.Location(shop.Post("Admin/AddLoginInfo", "email=admin%40example.com&password=admin123")));
            Assert.Equal("/Admin/Login", ShopFixture.Location(shop.Post("Admin/AddLoginInfo", "email=admin%40example.com&password=wrong")));
        }

        /// <summary>
        /// Each call logs in again and returns a fresh session cookie.
        /// </summary>
        string AdminCookie()
        {
            return ShopFixture.Cookie(shop.Post("Admin/AddLoginInfo", "email=admin%40example.com&password=admin123"));
        }

        [Fact]
        public void AdminPagesNeedAnAdminLogin()
        {
            // With no cookie, the add is refused by a redirect to the admin login, and the product
            // does not appear in its list.
            Assert.Equal("/Admin/Login", ShopFixture.Location(shop.Post("Admin/AddProductInfo", "Name=Cola&Price=100&Path=%2Fcola.jpg&Category=Deal")));
            Assert.DoesNotContain("Cola", shop.Get("Products/Deals"));
            var customer = ShopFixture.Cookie(shop.Post("User/AddLoginInfo", "email=ali%40example.com&password=ali123"));
            // A customer's session is not enough to view users.
            Assert.Equal("/Admin/Login", ShopFixture.Location(shop.GetResponse("Admin/ViewUser", customer)));
            // A session from the seeded admin logging in via the user form is accepted by the
            // admin pages.
            var builtIn = ShopFixture.Cookie(shop.Post("User/AddLoginInfo", "email=admin%40shop.example&password=ADMIN_PASSWORD_PLACEHOLDER"));
            Assert.Contains("Ali Khan", shop.Get("Admin/ViewUser", builtIn));
        }

        [Fact]
        public void AdminAddsUpdatesAndDeletesAProduct()
        {
            var admin = AdminCookie();
            // the seed has six products: the added one is the seventh
            Assert.Equal("/Admin/Product", ShopFixture.Location(shop.Post("Admin/AddProductInfo", "Name=Curly+Fries&Price=250&Path=%2Fcurly.jpg&Category=Fries", admin)));
            Assert.Contains("Curly Fries", shop.Get("Products/Fries"));
            shop.Post("Admin/UpdateProductInfo", "Id=7&Name=Crinkle+Fries&Price=260&Path=%2Fcrinkle.jpg&Category=Fries", admin);
            var fries = shop.Get("Products/Fries");
            // The updated row is checked cell by cell: name, then price, then image path.
            Assert.Contains("Crinkle Fries</td><td>260</td><td>/crinkle.jpg", fries);
            Assert.DoesNotContain("Curly Fries", fries);
            // The delete request carries the category along with the id.
            shop.Post("Admin/DeleteProductInfo", "Id=7&Category=Fries", admin);
            Assert.DoesNotContain("Crinkle Fries", shop.Get("Products/Fries"));
        }

        [Fact]
        public void AdminListsUpdatesAndDeletesAUser()
        {
            var admin = AdminCookie();
            shop.Post("User/AddRegisterInfo", "name=Omar&address=1+Lake+Road&email=omar%40example.com&password=o1&phoneno=0333");
            // Captures the id from the row holding that name and email. With no match, the value
            // is "" and `NotEmpty` fails.
            var id = Regex.Match(shop.Get("Admin/ViewUser", admin), @"<td>(\d+)</td><td>Omar</td><td>omar@example.com</td>").Groups[1].Value;
            Assert.NotEmpty(id);
            shop.Post("Admin/UpdateUserInfo", $"Id={id}&Name=Omar+F&Password=o2&PhoneNo=0344&Email=omarf%40example.com&Address=2+Lake+Road", admin);
            // User rows run id, name, email, phone, address; the new password is not shown.
            Assert.Contains($"<td>{id}</td><td>Omar F</td><td>omarf@example.com</td><td>0344</td><td>2 Lake Road</td>", shop.Get("Admin/ViewUser", admin));
            shop.Post("Admin/DeleteUserInfo", "Id=" + id, admin);
            var users = shop.Get("Admin/ViewUser", admin);
            // No "Omar" at all also rules out "Omar F". The seeded user stays listed.
            Assert.DoesNotContain("Omar", users);
            Assert.Contains("Ali Khan", users);
        }

        [Fact]
        public void CartOfALoggedInUser()
        {
            // The seeded customer's cart starts with a Zinger Burger and Masala Fries.
            var cookie = ShopFixture.Cookie(shop.Post("User/AddLoginInfo", "email=ali%40example.com&password=ali123"));
            var cart = shop.Get("Cart/Add_to_cart", cookie);
            Assert.Contains("Zinger Burger", cart);
            Assert.Contains("Masala Fries", cart);
            Assert.Contains("Masala Fries", shop.Get("Cart/viewcustomerorders", cookie));
            // Takes the remove link that directly follows the Zinger Burger cell, without its
            // leading slash, since request paths are written without one.
            var zinger = Regex.Match(cart, @"<td>Zinger Burger</td><td><a href=""/(Cart/removedishfromcart/\d+)""").Groups[1].Value;
            // Removing a dish redirects back to the cart.
            Assert.Equal("/Cart/Add_to_cart", ShopFixture.Location(shop.GetResponse(zinger, cookie)));
            cart = shop.Get("Cart/Add_to_cart", cookie);
            Assert.DoesNotContain("Zinger Burger", cart);
            Assert.Contains("Masala Fries", cart);
            Assert.Contains("Checkout", shop.Get("Cart/checkout", cookie));
        }

        [Fact]
        public void CartNeedsALoginAndRemovesOnlyOwnDishes()
        {
            // With no cookie, both cart pages redirect to the user login.
            Assert.Equal("/User/Login", ShopFixture.Location(shop.GetResponse("Cart/Add_to_cart")));
            Assert.Equal("/User/Login", ShopFixture.Location(shop.GetResponse("Cart/viewcustomerorders")));
            shop.Post("User/AddRegisterInfo", "name=Hina&address=3+Park+Road&email=hina%40example.com&password=h1&phoneno=0322");
            var hina = ShopFixture.Cookie(shop.Post("User/AddLoginInfo", "email=hina%40example.com&password=h1"));
            var ali = ShopFixture.Cookie(shop.Post("User/AddLoginInfo", "email=ali%40example.com&password=ali123"));
            var fries = Regex.Match(shop.Get("Cart/Add_to_cart", ali), @"<td>Masala Fries</td><td><a href=""/(Cart/removedishfromcart/\d+)""").Groups[1].Value;
            // The other user's remove link still redirects to the cart, but Ali's fries remain.
            Assert.Equal("/Cart/Add_to_cart", ShopFixture.Location(shop.GetResponse(fries, hina)));
            Assert.Contains("Masala Fries", shop.Get("Cart/Add_to_cart", ali));
        }
    }
}
