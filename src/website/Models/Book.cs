/*
 * Book entity with price, stock quantity, and category, author and publisher stored as plain text,
 * plus its order lines.
 */
namespace website.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Book
    {
        public Book()
        {
            // The empty set lets callers add order lines without a null check.
            this.OrderDetails = new HashSet<OrderDetail>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public Nullable<int> Price { get; set; }
        public Nullable<int> Quantity { get; set; }
        public string Catagory { get; set; }
        public string Author { get; set; }
        public string Publisher { get; set; }
    
        public virtual ICollection<OrderDetail> OrderDetails { get; set; }
    }
}
