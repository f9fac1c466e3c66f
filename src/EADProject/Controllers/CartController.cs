/*
 * Shows and edits the cart of the logged-in customer, who is identified by the integer user id
 * kept in Session "uid". Add_to_cart and viewcustomerorders both read the Orders rows whose UserId
 * matches that id, and send visitors with no session to the User login. removedishfromcart deletes
 * one row and then redirects back to Add_to_cart, so the list is rebuilt.
 */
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

            var db = new FastFoodDataBaseEntities();

            object id = Session["uid"];
            if (id == null)
                return RedirectToAction("Login", "User");
            // The cast expects Session "uid" to hold a boxed int, which is what UserController
            // stores at login.
            int customerid = (int)id;

            var query = db.Orders.Where(j => j.UserId == customerid);

            ViewBag.Orders = query;


            return View(query);
        }

        //remove dish

        public ActionResult removedishfromcart(int id = 0)
        {
            FastFoodDataBaseEntities db = new FastFoodDataBaseEntities();

            var orders = db.Orders;
            // Find gives null for an unknown id, such as the default 0. The ownership check
            // compares against the boxed session id and is false when no one is logged in.
            var order = orders.Find(id);

            //only a dish in the logged-in customer's own cart
            if (order != null && order.UserId.Equals(Session["uid"]))
            {
                orders.Remove(order);
                db.SaveChanges();
            }

            return RedirectToAction("Add_to_cart");

        }

        //checkout
        public ActionResult checkout()
        {


            return View();
        }



        public ActionResult viewcustomerorders()
        {
            var db = new FastFoodDataBaseEntities();

            if (Session["uid"] == null)
                return RedirectToAction("Login", "User");
            int customerid = (int)Session["uid"];

            var query = db.Orders.Where(j => j.UserId == customerid);

            ViewBag.Orders = query;

            // The orders reach this view only through ViewBag, while Add_to_cart also passes them
            // as the model.
            return View();
        }



    }
}
