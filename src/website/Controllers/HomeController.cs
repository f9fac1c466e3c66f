/*
 * MVC controller for a book catalogue site. Every action opens a new Database1Entities context and
 * loads all categories, publishers and authors into the ViewBag, so any view it returns can list
 * them. The listing actions then filter Books on one or more fields and render the shared "show"
 * view. The home and add_contact actions also go through the repository injected in the
 * constructor. No other state is kept between requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using website.Models;

namespace website.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Set once by the constructor; only home and add_contact use it, and every other action
        /// queries the context directly.
        /// </summary>
        public IwebsiteRepository inter;
     
        public HomeController(IwebsiteRepository u)
        {
            inter = u;
        }
        public ActionResult show_c(string id)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();

            // Exact equality on the category column; an id that matches no book gives an empty
            // list, and "show" still renders.
            List<Book> b = d.Books.Where(x => x.Catagory == id).ToList();

            return View("show", b);
        }
        public ActionResult show_a(string id)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            List<Book> b = d.Books.Where(x => x.Author == id).ToList();
            return View("show", b);
        }
        public ActionResult advance_s()
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            string catagory, Author, Publisher, title;
            
            // The HttpRequest indexer searches the query string, form fields, cookies and server
            // variables in turn, so a query-string value wins over a posted field of the same
            // name.
            catagory = Request["Catagory"];
            Author = Request["Author"];
            Publisher = Request["Publisher"];
            title = Request["Title"];

            // A book matches only when all four values equal its fields exactly. No field acts as
            // a wildcard, so a partly filled form matches only books whose other stored values
            // equal what was sent.
            List<Book> b = d.Books.Where(x => x.Author == Author && x.Name ==title && x.Publisher==Publisher && x.Catagory==catagory).ToList();
            return View("show", b);
        }

        public ActionResult show_p(string id)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            List<Book> b = d.Books.Where(x => x.Publisher == id).ToList();
            return View("show", b);
        }
        public ActionResult home()
        {
            // Any exception from the context or the repository is caught, and the "blanckView"
            // view is shown instead of an error page.
            try
            {
                Database1Entities d = new Database1Entities();
                ViewBag.Catagory = d.Catagories.ToList();
                ViewBag.Publisher = d.Publishers.ToList();
                ViewBag.Authors = d.Authors.ToList();

                List<Catagory> categories = new List<Catagory>();
               
                // The repository result replaces the empty list created above and becomes the view
                // model.
                categories = inter.home();

                // Kept in ViewBag.Pub, separate from the full ViewBag.Publisher list loaded above.
                List<Publisher> pub = inter.home1();

                ViewBag.Pub = pub;
                return View(categories);
            }
            catch (Exception)
            {
                return View("blanckView");
            }
        }

        public ActionResult Index3()
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            return View();
        }
        public ActionResult advance(){
                 Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            // One title per book, so repeated names appear more than once in the list.
            ViewBag.Titles = d.Books.Select(x => x.Name).ToList();
            return View();
        }
        public ActionResult books()
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            // Loads the whole Books table as the model, with no filter or paging.
            return View(d.Books.ToList());
        }
        public ActionResult search()
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            return View();
        }
        public ActionResult login()
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            return View();
        }
        public ActionResult contact()
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            return View();
        }
        public ActionResult add_contact(Contact c)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            // Only a contact that passed model binding and validation reaches the repository. The
            // home view is returned by name, so the model and ViewBag.Pub that the home action
            // loads are not set on this path.
            if (ModelState.IsValid)
            {
                inter.contact(c);
                return View("home");
            }
            // Invalid input re-renders the contact form, and the ModelState errors stay available
            // to it.
            return View("contact");
        }
    }

}
