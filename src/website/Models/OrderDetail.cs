/*
 * One order line with a price, nullable Oid and Pid values, and navigation properties to its order
 * and book.
 */
namespace website.Models
{
    using System;
    
    public class OrderDetail
    {
        public int Id { get; set; }
        public Nullable<int> Oid { get; set; }
        public Nullable<int> Price { get; set; }
        public Nullable<int> Pid { get; set; }
    
        public virtual Order Order { get; set; }
        public virtual Book Book { get; set; }
    }
}
