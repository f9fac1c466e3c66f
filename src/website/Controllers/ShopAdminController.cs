/*
 * Admin area for managing products and users, backed by the injected IAdmin repository.
 * OnActionExecuting runs before each action and redirects to the admin login unless Session
 * "admin" is set or the action is the login form or its post. Each *Info action reads request
 * fields, calls one repository method and redirects to the Product page. AddLoginInfo sets the
 * session value that this gate checks.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Website.Models;

namespace Website.Controllers
{
    public class AdminController : Controller
    {

        private IAdmin irepository;
        public AdminController(IAdmin repository)
        {

            irepository = repository;
        }

        //every admin page but the login needs an admin login (Session "admin")
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // Names are compared in lower case, so "AddLoginInfo" matches "addlogininfo".
            string action = filterContext.ActionDescriptor.ActionName.ToLower();
            // Setting Result short-circuits the request, so the requested action never runs for a
            // visitor without the admin session.
            if (Session["admin"] == null && action != "login" && action != "addlogininfo")
                filterContext.Result = RedirectToAction("Login", "Admin");
        }

        //products
        public ActionResult Product()
        {
            return View();
        }

        //Update product

        public ActionResult UpdateProduct()
        {
            return View();
        }

        public ActionResult UpdateProductInfo()
        {
            Product obj = new Product();
            // int.Parse throws if Id is missing or not a number. Price is copied as the posted
            // string.
            obj.Id = int.Parse(Request["Id"]);
            obj.Name = Request["Name"];
            obj.Price = Request["Price"];
            obj.Path = Request["Path"];
            obj.Category = Request["Category"];

            irepository.UpdateProduct(obj, obj.Id);
            return RedirectToAction("Product", "Admin");
        }

        //Delete Product

        public ActionResult DeleteProduct()
        {
            return View();
        }
        public ActionResult DeleteProductInfo(Product obj)
        {
            // The category is passed along, but AdminRepository.DeleteProduct selects the row by
            // id alone.
            string category = Request["Category"];
            int id = int.Parse(Request["Id"]);
            irepository.DeleteProduct(id, category);
            return RedirectToAction("Product", "Admin");
        }

        //Add Product

        public ActionResult AddProduct()
        {
            return View();
        }

        public ActionResult AddProductInfo()
        {

            // No Id is read here, unlike UpdateProductInfo.
            Product obj = new Product();
            obj.Name = Request["Name"];
            obj.Price = Request["Price"];
            obj.Path = Request["Path"];
            obj.Category = Request["Category"];

            irepository.AddProduct(obj);
            return RedirectToAction("Product", "Admin");
        }


        //user

        public ActionResult ViewUser()
        {

            return View(irepository.ViewUser());
        }

        //Delete User
        public ActionResult DeleteUser()
        {
            return View();
        }

        public ActionResult DeleteUserInfo(User u)
        {

            // The model binder fills u from the request, and only u.Id chooses the row to delete.
            irepository.DeleteUser(u.Id, u);
            return RedirectToAction("Product", "Admin");
        }

        //Update User

        public ActionResult UpdateUser()
        {
            return View();
        }

        public ActionResult UpdateUserInfo(User u)
        {
            irepository.UpdateUser(u, u.Id);
            return RedirectToAction("Product", "Admin");
        }


        //Admin Login 
        public ActionResult Login()
        {
            return View();
        }
        public ActionResult AddLoginInfo()
        {
            string email= Request["email"];
            string password = Request["password"];

            Admin a = new Admin();
            a.Email = email;
            a.Password = password;

            Boolean flag= irepository.Login(a);

            if (flag == true)
            {
                // Stores the email under "admin", and OnActionExecuting checks only that this
                // value is non-null.
                Session.Add("admin", email);
                return RedirectToAction("Product", "Admin");
            }

            else
                return RedirectToAction("Login", "Admin");

        }
    }
}
