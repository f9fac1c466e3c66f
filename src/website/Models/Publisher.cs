/*
 * Publisher entity with a key, a name and an optional numeric rating.
 */
namespace website.Models
{
    using System;
    
    public class Publisher
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Nullable<int> Rating { get; set; }
    }
}
