/*
 * Serves the site's static pages and turns the search form's Category value into a redirect to the
 * matching ProductsController listing.
 */
using System.Web.Mvc;
namespace OnlineFast_FoodShop.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
          
            return View();
        }

        public ActionResult Search()
        {


            // A missing Category becomes an empty string, so Equals is never called on null.
            // Matching is case-sensitive, so "burger" falls through to the home page.
            string Category=Request["Category"] ?? "";
            if(Category.Equals("Burger"))
            {
                return RedirectToAction("Burgers", "Products");

            }
            else if (Category.Equals("Pizza"))
            {
                return RedirectToAction("Pizza", "Products");
            }
            else if (Category.Equals("Deal"))
            {
                return RedirectToAction("Deals", "Products");
            }
            else if (Category.Equals("Fries"))
            {
                return RedirectToAction("Fries", "Products");
            }
            else
            {
                // Any unrecognised or empty category returns the visitor to the home page.
                return RedirectToAction("Index", "Home");
            }

           
        }

        public ActionResult ContactUs()
        {
            return View();
        }

        public ActionResult AboutUs()
        {
            return View();
        }

        public ActionResult AdminDashBoard()
        {
            return View();
        }
    }
}
