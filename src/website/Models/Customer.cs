/*
 * A customer entity with the customer's orders. Its validation comes from the metadata class.
 */
namespace website.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>A shop customer; the validation rules are those of CustomerMetaData.</summary>
    [MetadataType(typeof(CustomerMetaData))]
    public class Customer
    {
        public Customer()
        {
            // Starts Orders empty so new customers can take orders without a null check.
            this.Orders = new HashSet<Order>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public Nullable<int> Phone { get; set; }
        public string Address { get; set; }

        /// <summary>
        /// virtual lets EF load the orders lazily through a proxy.
        /// </summary>
        public virtual ICollection<Order> Orders { get; set; }
    }
}
