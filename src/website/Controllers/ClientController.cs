/*
 * Serves the bookstore's customer pages through ASP.NET MVC: browsing, search, sign-up, login, a
 * cart and checkout. Each action opens its own Database1Entities context and loads categories,
 * publishers and authors into ViewBag for the shared layout. Logging in through find creates an
 * Order row and stores its id in Session["User"], which CurrentOrderId reads back. Buy,
 * Remove_Book, cart and End act on that order, and 0 means no open order. The cart's line count
 * and total are kept in the session as Quantity and Price, updated by Buy and Remove_Book and
 * reset to 0 by End and signout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Web.Mvc;
using website.Models;

namespace website.Controllers
{
    public class ClientController : Controller
    {
        /// <summary>
        /// Repository set by the constructor; used only by sign and search.
        /// </summary>
        IwebsiteRepository inter;
        /// <summary>
        /// Number of cart lines, kept in the session so it lasts between requests; it reads as 0
        /// when the key is missing or does not hold an int.
        /// </summary>
        private int Quantity { get { return Session["Quantity"] as int? ?? 0; } set { Session["Quantity"] = value; } }
        /// <summary>
        /// Cart total in the session, recomputed by Buy and Remove_Book from the order's lines; it
        /// has the same 0 default as Quantity.
        /// </summary>
        private int Price { get { return Session["Price"] as int? ?? 0; } set { Session["Price"] = value; } }
        private static int id;
        public ClientController(IwebsiteRepository u)
        {
            inter = u;
        }
        /// <summary>
        /// Returns the open order id that find stores under Session["User"], or 0 when that value
        /// is not a boxed int or was reset by signout or End.
        /// </summary>
        private int CurrentOrderId()
        {
            object user = Session["User"];
            return user is int ? (int)user : 0;
        }
        // GET: Client
        public ActionResult cart()
        {

            Database1Entities signin = new Database1Entities();
            ViewBag.Catagory = signin.Catagories.ToList();
            ViewBag.Publisher = signin.Publishers.ToList();
            ViewBag.Authors = signin.Authors.ToList();

            var l = CurrentOrderId();
            // Loads every line of the current order and the Book for each, so a book bought twice
            // appears twice in the cart view.
            var orders = signin.OrderDetails.Where(x => x.Oid == l).ToList();
            List<Book> books = new List<Book>();
            foreach (var j in orders)
            {
                var n = signin.Books.First(y => y.Id == j.Pid);
                books.Add(n);
            }
            ViewData["P"] = Price;
            ViewData["Q"] = Quantity;

            return View(books);
        }
        public ActionResult R_Book(int id)
        {
            Database1Entities signin = new Database1Entities();
            ViewBag.Catagory = signin.Catagories.ToList();
            ViewBag.Publisher = signin.Publishers.ToList();
            ViewBag.Authors = signin.Authors.ToList();
            // First throws when no book has this id, so an unknown id ends in an exception rather
            // than an empty view.
            var b = signin.Books.First(a => a.Id == id);
            return View(b);
        }
        public ActionResult advance()
        {
            Database1Entities signin = new Database1Entities();
            ViewBag.Catagory = signin.Catagories.ToList();
            ViewBag.Publisher = signin.Publishers.ToList();
            ViewBag.Authors = signin.Authors.ToList();
            // Book names for the title choices in the advanced-search view.
            ViewBag.Titles = signin.Books.Select(x => x.Name).ToList();

            return View();
        }
        public ActionResult advance_s()
        {
            Database1Entities signin = new Database1Entities();
            ViewBag.Catagory = signin.Catagories.ToList();
            ViewBag.Publisher = signin.Publishers.ToList();
            ViewBag.Authors = signin.Authors.ToList();
            
            var catagory = Request["Catagory"];
            var Author = Request["Author"];
            var Publisher = Request["Publisher"];
            var title = Request["Title"];

            // A book is returned only when author, title, publisher and category all equal the
            // posted values exactly; there is no partial or wildcard matching.
            List<Book> books = signin.Books.Where(x => x.Author == Author && x.Name == title && x.Publisher == Publisher && x.Catagory == catagory).ToList();
            return View("books",books);
        }
        public ActionResult shopping()
        {
            Database1Entities signin = new Database1Entities();
            ViewBag.Catagory = signin.Catagories.ToList();
            ViewBag.Publisher = signin.Publishers.ToList();
            ViewBag.Authors = signin.Authors.ToList();
           
            return View();
        }
       
        /// <summary>
        /// Answers true as JSON when no customer already has the requested name, and false
        /// otherwise; AllowGet is required because MVC refuses JSON results for GET requests by
        /// default.
        /// </summary>
        public JsonResult CheckUserName()
        {
            string userName = Request["Name"];

            Database1Entities signin = new Database1Entities();

            List<Customer> g = signin.Customers.Where(x => x.Name == userName).ToList();

            if (g.Count == 0)
            {
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            else
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }
        }
        /// <summary>
        /// Echoes the posted comment prefixed with "hi", HTML-encoding it so that markup in the
        /// input is shown as text rather than rendered.
        /// </summary>
        public string comment()
        {
            string comment = Request["comment"];
            return "hi" + Server.HtmlEncode(comment);

        }
       

        public ActionResult signUp()
        {

            Database1Entities signin = new Database1Entities();
            ViewBag.Catagory = signin.Catagories.ToList();
            ViewBag.Publisher = signin.Publishers.ToList();
            ViewBag.Authors = signin.Authors.ToList();
            
            return View();
        }

        public ActionResult signout()
        {
            Database1Entities signin = new Database1Entities();
            ViewBag.Catagory = signin.Catagories.ToList();
            ViewBag.Publisher = signin.Publishers.ToList();
            ViewBag.Authors = signin.Authors.ToList();
            // Clears the open order and the cart counters without writing the order's Amount,
            // unlike End.
            Session["User"] = 0;
            Price = 0;
            Quantity = 0;
            return View("shopping");
        }
        /// <summary>
        /// Needs a POST with a valid anti-forgery token. When validation fails, the signUp view is
        /// shown again; otherwise the repository receives the customer and the shop view gets every
        /// book.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult sign(Customer c)
       {
            Database1Entities signin = new Database1Entities();
            ViewBag.Catagory = signin.Catagories.ToList();
            ViewBag.Publisher = signin.Publishers.ToList();
            ViewBag.Authors = signin.Authors.ToList();
            if (ModelState.IsValid)
            {
                inter.sign(c);
                var bookAll = signin.Books.ToList();
                return View("shopping", bookAll);
            }
            return View("signUp");
        }

        public ActionResult find(Customer a)
        {
            Database1Entities find = new Database1Entities();
            ViewBag.Catagory = find.Catagories.ToList();
            ViewBag.Publisher = find.Publishers.ToList();
            ViewBag.Authors = find.Authors.ToList();

            // Credentials must match name and password exactly; the First below picks the customer
            // by name alone, which gives the same row when names are unique.
            var c = find.Customers.Where(x => x.Name == a.Name && x.Password == a.Password).ToList();
            if (c.Count != 0)
            {
                var h = find.Customers.First(x => x.Name == a.Name);
                // The cart count shown is whatever the session already held, because logging in
                // does not reset Quantity.
                ViewData["Cart"] = Quantity;
                // Each successful login creates a new Order for the customer. SaveChanges lets
                // Entity Framework fill in the generated Id, which then becomes the session's open
                // order.
                var pp = new Order();
                pp.Cid = h.Id;
               
                find.Orders.Add(pp);
                find.SaveChanges();
                ViewData["CartDetail"] = pp.Id;
                id = pp.Id;
                Session["User"] = pp.Id;
                return View("books", find.Books.ToList());
            }
            else
            {
                ViewBag.error = "* Invalid Username or Password Entered";
                return View("shopping");
            }
        }
        [HttpPost]
        public ActionResult search()
        {
            string l = Request["Search"];
            string x = Request["Type"];
            Database1Entities find = new Database1Entities();
            ViewBag.Catagory = find.Catagories.ToList();
            ViewBag.Publisher = find.Publishers.ToList();
            ViewBag.Authors = find.Authors.ToList();
            List<Book> books = new List<Book>();
            // The repository does the matching on the search term and search type; the cart count
            // and total are passed along for display.
            books = inter.search(l,x);
            ViewData["Cart"] = Quantity;
            ViewData["price"] = Price;
            return View("books", books);

        }
      
        public ActionResult Buy(Book i)
        {
            Database1Entities buy = new Database1Entities();
            ViewBag.Catagory = buy.Catagories.ToList();
            ViewBag.Publisher = buy.Publishers.ToList();
            ViewBag.Authors = buy.Authors.ToList();
            var it = buy.Books.First(a => a.Id == i.Id);

            var orderId = CurrentOrderId();
            // Without an open order nothing changes and the shop page is shown.
            if (orderId == 0) return View("shopping");
            // Stock is checked before any change, so an out-of-stock book goes back to the
            // Buy_Book view with an error and no order line is added.
            if (it.Quantity <= 0)
            {
                ViewBag.error = "* This book is out of stock";
                return View("Buy_Book", it);
            }
            Order o = buy.Orders.First(a => a.Id == orderId);
            // Stock drops by one, the publisher with the book's publisher name gains one rating
            // point, and a new line records the book's price at this moment; the single
            // SaveChanges below writes all of these together.
            it.Quantity = it.Quantity - 1;

            Publisher p = buy.Publishers.First(b => b.Name == it.Publisher);
            p.Rating = p.Rating + 1;
            buy.Entry(p).State = EntityState.Modified;
            buy.Entry(it).State = EntityState.Modified;


            OrderDetail od = new OrderDetail();
            od.Pid = it.Id;
            od.Price = it.Price;
            od.Oid = o.Id;
            buy.OrderDetails.Add(od);
            Quantity++;

            ViewData["Cart"] = Quantity;

            buy.Entry(o).State = EntityState.Modified;
            buy.SaveChanges();


            // The total is recomputed from all of the order's lines rather than added to; lines
            // priced 10 and 25, for example, give a Price of 35.
            var orders = buy.OrderDetails.Where(x => x.Oid == orderId).ToList();
            int k = 0;
            foreach (OrderDetail y in orders)
            { k += y.Price.Value; }
            Price = k;

            ViewData["price"] = Price;

            return View("books", buy.Books.ToList());

        }
        /// <summary>
        /// Shows one book by id; Buy also returns to this view when the book is out of stock.
        /// </summary>
        public ActionResult Buy_Book(int id)
        {
            Database1Entities find = new Database1Entities();
            ViewBag.Catagory = find.Catagories.ToList();
            ViewBag.Publisher = find.Publishers.ToList();
            ViewBag.Authors = find.Authors.ToList();
            var b = find.Books.First(a => a.Id == id);
            return View(b);
        }
        public ActionResult Remove_Book(Book i)
        {
            Database1Entities Remove = new Database1Entities();
            ViewBag.Catagory = Remove.Catagories.ToList();
            ViewBag.Publisher = Remove.Publishers.ToList();
            ViewBag.Authors = Remove.Authors.ToList();
           
            

            var l = CurrentOrderId();
            var orders = Remove.OrderDetails.Where(x => x.Oid == l).ToList();
            List<Book> books = new List<Book>();
            foreach (OrderDetail y in orders)
            {
                // Deletes every line of this order for the given book, lowering Quantity by one
                // for each, so removing a book bought twice drops both lines.
                if (y.Pid == i.Id && y.Pid != null)
                { 
                    Remove.OrderDetails.Remove(y);
                    Quantity--;
                    Remove.SaveChanges();
                }
            }
            var orders2 = Remove.OrderDetails.Where(x => x.Oid == l).ToList();
            int z = 0;
            foreach (var j in orders2)
            {
                // The total is rebuilt from each remaining book's current Price rather than the
                // price stored on the order line, and the cart view shows those books.
                var n = Remove.Books.First(y => y.Id == j.Pid);              
                 z += n.Price.Value;
                books.Add(n);
            }
            Price = z;
            return View("cart", books);
        }
        public ActionResult End()
        {
            Database1Entities find = new Database1Entities();
            ViewBag.Catagory = find.Catagories.ToList();
            ViewBag.Publisher = find.Publishers.ToList();
            ViewBag.Authors = find.Authors.ToList();
            var n = CurrentOrderId();
            // Checkout needs an open order; without one nothing is saved.
            if (n == 0) return View("shopping");
            var orders = find.OrderDetails.Where(x => x.Oid == n).ToList();

            // The order's Amount becomes the sum of its line prices, so three lines of 12 give 36.
            // The session is then cleared, so a later purchase needs a new login and a new order.
            int amount = 0;
            foreach (var i in orders)
            { amount += i.Price.Value; }
            Order ord = find.Orders.First(y => y.Id == n);
            ord.Amount = amount;
            find.Entry(ord).State = EntityState.Modified;
            find.SaveChanges();
            Session["User"] = 0;
            Price = 0;
            Quantity = 0;
            id = 0;

            return View("shopping");
        }

        /// <summary>
        /// Lists every book, with the session's cart count and total passed for display.
        /// </summary>
        public ActionResult books()
        {
            Database1Entities signin = new Database1Entities();
            ViewBag.Catagory = signin.Catagories.ToList();
            ViewBag.Publisher = signin.Publishers.ToList();
            ViewBag.Authors = signin.Authors.ToList();

            ViewData["Cart"] = Quantity;
            ViewData["price"] = Price;
            return View(signin.Books.ToList());
        }

    }
}
