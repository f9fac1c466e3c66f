/*
 * Entity named Table with a key, a name and an optional numeric rating.
 */
namespace website.Models
{
    using System;
    
    public class Table
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Nullable<int> Rating { get; set; }
    }
}
