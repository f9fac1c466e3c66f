using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Website.Models;

namespace EADProject.Controllers
{
    public class CartController : Controller
    {

        public ActionResult Index()
        {
            return View();
        }


        public ActionResult Add_to_cart()
        {

            var consstr = new FastFoodDataBaseEntities();

            object id = Session["uid"];
            int customerid = (int)id; ;

            var query = consstr.Orders.Where(j => j.UserId == customerid);

            ViewBag.X = query;


            return View(query);
        }

        //remove dish

        public ActionResult removedishfromcart(int id = 0)
        {
            FastFoodDataBaseEntities db = new FastFoodDataBaseEntities();

            var categoryget = db.Orders;
            var cetegory = categoryget.Find(id);

            categoryget.Remove(cetegory);
            db.SaveChanges();

            return RedirectToAction("Add_to_cart");

        }

        //checkout
        public ActionResult checkout()
        {


            return View();
        }



        public ActionResult viewcustomerorders()
        {
            var consstr = new FastFoodDataBaseEntities();

            int customerid = (int)Session["uid"];

            var query = consstr.Orders.Where(j => j.UserId == customerid);

            ViewBag.X = query;

            return View();
        }



    }
}
