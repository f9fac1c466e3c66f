/*
 * Lists the products of one category per action, loading the matching Products rows into a list
 * that is passed to the view. The shared db field holds the context for the current request, so
 * Dispose can release it when MVC disposes the controller.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Website.Models;

namespace Website.Controllers
{
    public class ProductsController : Controller
    {
        FastFoodDataBaseEntities db;
        public ActionResult Burgers()
        {
            db = new FastFoodDataBaseEntities();
            // Category must match exactly, for example "Burger" and not "Burgers".
            // HomeController.Search redirects to these actions by the same names.
            List<Product> ls = db.Products.Where(x => x.Category.Equals("Burger")).ToList();
            return View(ls);
        }
        public ActionResult Pizza()
        {
            db = new FastFoodDataBaseEntities();
            List<Product> ls = db.Products.Where(x => x.Category.Equals("Pizza")).ToList();
            return View(ls);
        }
        public ActionResult Fries()
        {
            db = new FastFoodDataBaseEntities();
            List<Product> ls = db.Products.Where(x => x.Category.Equals("Fries")).ToList();
            return View(ls);
        }
        public ActionResult Deals()
        {
            db = new FastFoodDataBaseEntities();
            List<Product> ls = db.Products.Where(x => x.Category.Equals("Deal")).ToList();
            return View(ls);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && db != null)
                db.Dispose();
            base.Dispose(disposing);
        }
    }
}
