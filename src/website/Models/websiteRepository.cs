/*
 * Entity Framework implementation of the site repository. Each method opens its own
 * Database1Entities context, so no state is shared between calls. Writes add one entity and call
 * SaveChanges at once. Reads fetch fixed category rows, take the lowest-rated publishers, or pull
 * every book into memory and filter it there.
 */
using System;
using System.Linq;
using System.Collections.Generic;


namespace website.Models
{
    public class websiteRepository : IwebsiteRepository
    {
        public List<Catagory> home()
        {
            Database1Entities db=new Database1Entities();
            
            List<Catagory> data = new List<Catagory>();
            Catagory ca;
            // Returns exactly the categories with Id 2, 3, 4 and 5, in that order. First throws
            // InvalidOperationException if any of those ids is missing.
            for (int i = 2; i <= 5; i++)
             {
                 ca = db.Catagories.First(a => a.Id == i);
                 
                 data.Add(ca);
                 
             }
            
            return data;
           
        }
        public void contact(Contact c)
        {
            Database1Entities db = new Database1Entities();
            db.Contacts.Add(c);
            db.SaveChanges();
        }
        public List<Publisher> home1()
        {
            Database1Entities db = new Database1Entities();
            List<Publisher> data = new List<Publisher>();
            List<Publisher> data1= new List<Publisher>();
            // The sort is ascending, so the four lowest Rating values come first. With fewer than
            // four publishers, the Count bound returns all of them.
            data =db.Publishers.OrderBy(c=>c.Rating).ToList();
            for (int i=0;i<4 && i<data.Count;i++)
            {
                data1.Add(data[i]);
            }
            return data1;
        }
        public bool find(Admin a)
        {
            Database1Entities db = new Database1Entities();
            // Name and password must both match a stored admin row, and any match returns true.
            List<Admin> data= db.Admins.Where(x => x.Name == a.Name && x.Password == a.Password).ToList();
            if(data.Count!=0)
            return true;
            else
            return false;

        }
        public void DeleteB(Book i)
        {
            Database1Entities db = new Database1Entities();
            // The passed book only supplies the Id. Remove needs an entity that this context
            // tracks, so the row is loaded here first. First throws if the Id is absent.
            Book b = db.Books.First(a => a.Id == i.Id);
            db.Books.Remove(b);
            db.SaveChanges();
           
        }
        public void add_b(Book b)
        {
            Database1Entities db = new Database1Entities();
            db.Books.Add(b);
            db.SaveChanges();
            
        }
        public void add_c(Catagory b)
        {
            Database1Entities db = new Database1Entities();
            db.Catagories.Add(b);
            db.SaveChanges();
        }
        public void add_a(Author b)
        {
            Database1Entities db = new Database1Entities();
            db.Authors.Add(b);
            db.SaveChanges();

        }
         public void add_p(Publisher b)
        {
            Database1Entities db = new Database1Entities();
            db.Publishers.Add(b);
            db.SaveChanges(); 
           
        }
        public void sign(Customer c)
        {
             Database1Entities db = new Database1Entities();
            db.Customers.Add(c);
            db.SaveChanges();

           
        }
        public List<Book> search(string req,string type)
        {
            Database1Entities db = new Database1Entities();
            List<Book> data = db.Books.ToList();
            List<Book> result = new List<Book>();
            // Price search compares the text form of each price with req, so a price of 250
            // matches only "250". This branch returns without checking the other fields.
            if (type=="Price")
            {
            for (int i=0;i<data.Count;i++)
            {
                string p=data[i].Price.ToString();
               if(p==req)
               { 
                result.Add(data[i]);
                }

               
            }
            return result;}
            // Otherwise a book matches when its publisher, category or name equals req exactly,
            // using case-sensitive string equality.
            for (int i=0;i<data.Count;i++)
            {if(data[i].Publisher==req||data[i].Price.Equals(req) ||data[i].Catagory==req ||data[i].Name==req)
                result.Add(data[i]);}
            return result;
        }
       
    }
}
