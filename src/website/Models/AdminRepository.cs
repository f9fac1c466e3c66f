/*
 * Implements IAdmin with Entity Framework, opening a new FastFoodDataBaseEntities context in each
 * method and saving before returning. Updates and deletes find rows by primary key with Find and
 * do nothing when no row matches. Login scans the Admins table in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;

namespace Website.Models
{
    public class AdminRepository:IAdmin
    {


        public List<User> ViewUser()
        {
            FastFoodDataBaseEntities db = new FastFoodDataBaseEntities();

            List<User> ls;

            ls = db.Users.Select(x => x).ToList();

            return ls;
        }

        public void DeleteUser(int id, User u)
        {
            FastFoodDataBaseEntities db = new FastFoodDataBaseEntities();

            // When the id is unknown, nothing is marked for removal and SaveChanges writes
            // nothing.
            User user = db.Users.Find(id);

            if (user != null)
                db.Users.Remove(user);



            db.SaveChanges();
        }

        public void UpdateUser(User u, int id)
        {
            FastFoodDataBaseEntities db = new FastFoodDataBaseEntities();


            var user = db.Users.Find(id);
            if (user == null)
                return;

            // All five fields are overwritten with u's values, including any null ones.
            user.Name = u.Name;
            user.Password = u.Password;
            user.PhoneNo = u.PhoneNo;
            user.Email = u.Email;
            user.Address = u.Address;

            db.SaveChanges();

        }

        //Add Product


        public void AddProduct(Product product)
        {
            FastFoodDataBaseEntities db = new FastFoodDataBaseEntities();

            db.Products.Add(product);

            db.SaveChanges();

        }
        //delete product
        public void DeleteProduct(int id, string cat)
        {
            FastFoodDataBaseEntities db = new FastFoodDataBaseEntities();


            var product = db.Products.Find(id);
            if (product != null)
                db.Products.Remove(product);
            db.SaveChanges();
        }


        //update product
        public void UpdateProduct(Product o, int id)
        {

            FastFoodDataBaseEntities db = new FastFoodDataBaseEntities();
            var product = db.Products.Find(id);
            if (product == null)
                return;
            // Id is not copied. Only these four fields change on the tracked entity, and
            // SaveChanges writes them.
            product.Name = o.Name;
            product.Path = o.Path;
            product.Price = o.Price;
            product.Category = o.Category;
            db.SaveChanges();

        }


        //Admin Login
        public Boolean Login(Admin obj)
        {
            Boolean flag = false;

            FastFoodDataBaseEntities db = new FastFoodDataBaseEntities();
            List<Admin> ls;

            ls = db.Admins.Select(x => x).ToList();

            // The loop has no break, so it checks every admin, and one match is enough to return
            // true. Comparisons are case-sensitive.
            foreach (Admin e in ls)
            {
                if (e.Email.Equals(obj.Email) && e.Password.Equals(obj.Password))
                {
                    flag = true;
                }

            }
            return flag;
        }
    }
}
