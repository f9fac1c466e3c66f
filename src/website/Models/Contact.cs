/*
 * Holds a contact message. Its annotations drive model validation.
 */
namespace website.Models
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>A message sent with the contact form (HomeController.add_contact).</summary>
    public class Contact
    {
        public int Id { get; set; }
        /// <summary>
        /// A missing Name fails validation with "Enter Name".
        /// </summary>
        [Required(ErrorMessage = "Enter Name")]
        public string Name { get; set; }
        [Required(ErrorMessage = "Enter E-mail")]
        [DataType(DataType.EmailAddress)]
        public string Email { get; set; }
        [Required(ErrorMessage = "Enter Message")]
        public string Message { get; set; }
    }
}
