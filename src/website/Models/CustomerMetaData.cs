/*
 * Data-annotation validation rules for a customer's name, password, email, phone and address, plus
 * an orders collection that starts empty.
 */
using System;
using System.Collections.Generic;

namespace website.Models
{
    public class CustomerMetaData
    {
        public CustomerMetaData()
        {
            this.Orders = new HashSet<Order>();
        }
 
        public int Id { get; set; }
        /// <summary>
        /// Required rejects null or empty input with the given message. StringLength caps the value
        /// at 10 characters, so an 11-character name fails.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "Enter Name")]
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string Name { get; set; }

        /// <summary>
        /// The password has the same 10-character cap as the name.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "Enter Password")]
        [System.ComponentModel.DataAnnotations.StringLength(10)]
        public string Password { get; set; }

        /// <summary>
        /// DataType tags this as an email address, a hint that editors and display templates use.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "Field can't be empty")]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.EmailAddress, ErrorMessage = "E-mail is not valid")]
        public string Email { get; set; }

        /// <summary>
        /// Phone is a nullable int, so Required fails only when no number is supplied at all.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "Enter Phone num")]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.PhoneNumber, ErrorMessage = "E-mail is not valid")]
        public Nullable<int> Phone { get; set; }

        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "Enter Address")]
        public string Address { get; set; }

        public virtual ICollection<Order> Orders { get; set; }
    }
}
