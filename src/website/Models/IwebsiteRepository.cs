/*
 * Contract for site data access: home-page listings, admin login check, adding or deleting catalog
 * rows, customer sign-up, book search and contact messages.
 */
using System.Collections.Generic;

namespace website.Models
{
    public interface IwebsiteRepository
    {
        List<Catagory> home();
        List<Publisher> home1();
        bool find(Admin a);
        void DeleteB(Book b);
        void add_b(Book b);
        void add_c(Catagory b);
        void add_p(Publisher b);
        void add_a(Author b);
        void sign(Customer c);
        List<Book> search(string req,string type);
        void contact(Contact c);
    }
}
