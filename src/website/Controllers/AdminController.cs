/*
 * Serves the admin side of a book catalog: sign-in and sign-out, a book search, book listings, and
 * forms that add, edit and delete books, categories, publishers and authors. Nearly every action
 * opens its own Database1Entities context and fills ViewBag with the category, publisher and
 * author lists before it renders a view. Sign-in goes through find, which asks the injected
 * repository to check the credentials and stores the admin name in Session["Admin"]; signout
 * clears that key. Each POST action returns the login view while the key is null. The repository
 * handles most writes, while Edit saves through its own context and reads go straight to the
 * context.
 */
using website.Models;
using System;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Collections.Generic;
using System.IO;
namespace website.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// Repository from the constructor; it checks credentials and performs the add and delete
        /// writes.
        /// </summary>
        private IwebsiteRepository inter;
        public AdminController(IwebsiteRepository u)
        {
            inter = u;
        }
        public ActionResult login()
        {
            Database1Entities d = new Database1Entities();


            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();

            ViewBag.Authors = d.Authors.ToList();
            return View();
        }
        public ActionResult advance_s()
        {
            Database1Entities d = new Database1Entities();


            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();

            ViewBag.Authors = d.Authors.ToList();
            string catagory = Request["Catagory"];
            string Author=Request["Author"];
            string Publisher=Request["Publisher"];
            string title=Request["Title"];
            // All four conditions must hold, so a book is returned only when its title, author,
            // publisher and category each equal the submitted values; the matches render in the
            // show view.
            List<Book> b = d.Books.Where(x => x.Author == Author && x.Name == title && x.Publisher == Publisher && x.Catagory == catagory).ToList();
            return View("show",b);
        }

        public ActionResult advance()
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            // Only book names are projected here, so the view receives a list of strings rather
            // than Book entities.
            ViewBag.Titles = d.Books.Select(x => x.Name).ToList();
            return View();
        }
        public ActionResult signout()
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            // With the key cleared, every POST action below answers with the login view until find
            // succeeds again.
            Session["Admin"] = null;
            return View("login");
        }
        public ActionResult Menu(Admin a)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            return View();
        }

        public ActionResult find(Admin a)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            // The repository decides whether the submitted Admin matches a stored account; this
            // controller only reacts to the boolean.
            bool success= inter.find(a);
            
            if (success)
            {
                 // Storing the name marks the session as signed in; the POST actions test only
                 // that this key is non-null.
                 Session["Admin"] = a.Name;
                 return View("Menu");
            }
            else
            {
                 // A failed check re-renders the login form with this message instead of
                 // redirecting.
                 ViewBag.error = "* Invalid Username or Password Entered";
                 return View("login");
            }
        }
        public ActionResult add(Admin a)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            ViewBag.Authors = d.Authors.ToList();

            return View();
        }
        public ActionResult catagory(Admin a)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            return View();
        }
        public ActionResult publisher(Admin a)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();

            return View();
        }
        public ActionResult author(Admin a)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            return View();
        }
        public ActionResult delete()
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            // The delete view receives every book so one can be picked for removal.
            return View("delete",d.Books.ToList());
        }
        public ActionResult EditBook(int id)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            // First throws InvalidOperationException when no book has this id, so an unknown id
            // fails the request.
            Book b = d.Books.First(a => a.Id == id);
            return View(b);
        }
        public ActionResult DeleteBook(int id)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            // Same lookup as EditBook, and the same exception when the id is absent.
            Book b = d.Books.First(a => a.Id == id);
            return View(b);
        }
        public ActionResult update()
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            // Lists every book so one can be chosen for editing.
            return View("update",d.Books.ToList());
        }
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult Edit(Book i)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            // The session check comes after the ViewBag lists are filled, so the login view still
            // receives them.
            if (Session["Admin"] == null) return View("login");
            // The Book bound from the form is not tracked by this new context; marking it Modified
            // attaches it, and SaveChanges then updates every column of the row with the same key.
            d.Entry(i).State = (EntityState.Modified);
            d.SaveChanges();
            // Re-querying after SaveChanges means the list shows the edited values.
            return View("update", d.Books.ToList());
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        [ActionName("DeleteB")]
        public ActionResult DeleteB(Book i)
        {

            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            if (Session["Admin"] == null) return View("login");
            // Removal is left to the repository, and the list below is read afterwards from this
            // controller's context.
            inter.DeleteB(i);

                return View("delete", d.Books.ToList());
        }
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult add_b(Book b)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            if (Session["Admin"] == null) return View("login");

         // An invalid model skips both the database write and the upload and just shows the menu.
         if (ModelState.IsValid)
            {
            // The book is saved before the picture is examined, so a rejected picture still leaves
            // the new book in place.
            inter.add_b(b);

              // Takes the first uploaded file; the form must send at least one file part or this
              // index throws.
              HttpPostedFileBase the_File = Request.Files[0];
              // Path.GetFileName drops any client directory, so the picture lands directly in
              // ~/image under its own file name.
              string path = Server.MapPath(String.Concat("~/image/", Path.GetFileName(the_File.FileName)));
              // The extension is lowered before the check, so "Cover.JPG" passes as ".jpg"; any
              // other extension only sets the error message.
              if (new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" }.Contains(Path.GetExtension(path).ToLowerInvariant()))
                  the_File.SaveAs(path);
              else
                  ViewBag.error = "* The picture was not saved: it must be a .jpg, .jpeg, .png, .gif or .bmp file";
               
         // The menu is shown whether or not the picture was saved, with any error carried in
         // ViewBag.
         return View("Menu");
         } else
            {
             return View("Menu");
            } 
        }
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult add_c(Catagory b)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            ViewBag.Authors = d.Authors.ToList();
            if (Session["Admin"] == null) return View("login");
            // The repository stores the category.
            inter.add_c(b);
            return View("Menu");
        }
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult add_p(Publisher p)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            if (Session["Admin"] == null) return View("login");
            // The repository stores the publisher.
            inter.add_p(p);
            return View("Menu");
        }
        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult add_a(Author p)
        {
            Database1Entities d = new Database1Entities();
            ViewBag.Catagory = d.Catagories.ToList();
            ViewBag.Publisher = d.Publishers.ToList();
            ViewBag.Authors = d.Authors.ToList();
            if (Session["Admin"] == null) return View("login");
            // The repository stores the author, then the menu is shown again.
            inter.add_a(p);
            return View("Menu");
        }


    }
}
