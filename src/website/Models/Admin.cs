namespace website.Models
{
    /// <summary>A shop administrator, found by name and password (websiteRepository.find).</summary>
    public class Admin
    {
        public string Name { get; set; }
        public string Password { get; set; }
    }
}
