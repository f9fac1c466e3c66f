/*
 * Handles customer login and registration through the injected IUser repository, plus a JSON check
 * of whether an email is already used. AddLoginInfo first compares the credentials with the
 * AdminEmail and AdminPassword app settings; on a match it sets Session "admin" and goes to the
 * admin area. Otherwise it asks the repository for a user id and stores it in Session "uid", which
 * CartController reads.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.Mvc;
using Website.Models;

namespace Website.Controllers
{
    public class UserController : Controller
    {

        private IUser irepository;
        public UserController(IUser repository)
        {
            irepository = repository;
        }
        public ActionResult Login()
        {
            return View();
        }

        public JsonResult checkEmail(string email)
        {
            bool flag = false;

            FastFoodDataBaseEntities db = new FastFoodDataBaseEntities();
            List<User> ls;

            // Loads all users into memory and disposes the context before scanning, so the loop
            // works on the detached list.
            ls = db.Users.ToList();
            db.Dispose();

            foreach (User e in ls)
            {
                if (e.Email.Equals(email))
                {
                    flag = true;
                    break;
                }
                else
                    flag = false;

            }
            // AllowGet lets a GET request receive the result. A value of true means some user
            // already has this email.
            return Json(flag, JsonRequestBehavior.AllowGet);
        }

        public ActionResult AddLoginInfo()
        {
            string email = Request["email"];
            string password = Request["password"];

             // If the email or password field is absent, Request returns null and this Equals call
             // throws.
             if (email.Equals(ConfigurationManager.AppSettings["AdminEmail"]) && password.Equals(ConfigurationManager.AppSettings["AdminPassword"]))
            {
               Session.Add("admin", email);
               return RedirectToAction("Product", "Admin");
                
            }

            int userId =irepository.Login(email, password);

            // Login returns 0 when no user matches, so only a positive id counts as a successful
            // login.
            if (userId > 0)
            {
               
                Session.Add("uid", userId);
                return RedirectToAction("Index", "Home");
            }

            else
                return RedirectToAction("Login", "User");
        }



        //register
        public ActionResult Register()
        {
            return View();
        }

        public void AddRegisterInfo()
        {
            User obj = new User();

            obj.Name = Request["name"];
            obj.Address = Request["address"];
            obj.Email = Request["email"];
            obj.Password = Request["password"];
            obj.PhoneNo = Request["phoneno"];



            irepository.Register(obj);

        }
    }
}
