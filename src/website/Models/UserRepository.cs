/*
 * Implements IUser with Entity Framework. Login loads every user and returns the id of the first
 * one whose email and password both match exactly, or 0 when none does. Register inserts the given
 * user and saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;


namespace Website.Models
{
    public class UserRepository : IUser
    {
        //Login
        public int Login(string email, string password)
        {
            FastFoodDataBaseEntities fastFoodDataBaseEntities=new FastFoodDataBaseEntities();
            List<User> ls;
            // 0 is the no-match result, which UserController treats as a failed login.
            int userId = 0;
            ls = fastFoodDataBaseEntities.Users.Select(x => x).ToList();

            foreach (User e in ls)
            {
                if (e.Email.Equals(email) && e.Password.Equals(password))
                {
                    userId = e.Id;
                    break;
                }
            }
            return userId;
        }

        //Insert into table
        public void Register(User u)
        {
            FastFoodDataBaseEntities db = new FastFoodDataBaseEntities();

            db.Users.Add(u);
            db.SaveChanges();

        }


    }
}
