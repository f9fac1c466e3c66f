/*
 * Entity for a book category: a numeric key and a name.
 */
namespace website.Models
{
    public class Catagory
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
