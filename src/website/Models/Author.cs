/*
 * Entity holding an author's numeric key and display name.
 */
namespace website.Models
{
    public class Author
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
