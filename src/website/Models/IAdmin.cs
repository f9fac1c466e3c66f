/*
 * Declares the admin operations that AdminController uses: listing, updating and deleting users,
 * managing products, and checking admin credentials. AdminRepository implements them.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Website.Models
{
    public interface IAdmin
    {
        List<User> ViewUser();
        void DeleteUser(int id, User u);
        void UpdateUser(User u, int id);

        void AddProduct(Product product);
        void DeleteProduct(int id, string cat);

        void UpdateProduct(Product o, int id);

        Boolean Login(Admin obj);


    }
}
