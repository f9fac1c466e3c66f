using System.Data.Entity;

namespace Website.Models
{
    // The fast-food shop's database: EF6 over the SQLite file of the connection string "FastFoodDataBaseEntities";
    // a new database gets the tables and rows of the script App_Data/FastFoodDataBase.sql that ships with the app.
    public class FastFoodDataBaseEntities : DbContext
    {
        static FastFoodDataBaseEntities()
        {
            Database.SetInitializer<FastFoodDataBaseEntities>(null);
        }

        public FastFoodDataBaseEntities()
            : base(ScriptedSQLite.Open("FastFoodDataBaseEntities", "FastFoodDataBase.sql"), true)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<User>().ToTable("Users");
            modelBuilder.Entity<Product>().ToTable("Products");
            modelBuilder.Entity<Admin>().ToTable("Admins").HasKey(a => a.Email);
            modelBuilder.Entity<Order>().ToTable("Orders");
        }

        public DbSet<User> Users { get; set; }
        public DbSet<Product> Products { get; set; }
        public DbSet<Admin> Admins { get; set; }
        public DbSet<Order> Orders { get; set; }
    }

    public class User
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public string PhoneNo { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
    }

    public class Product
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Price { get; set; }
        public string Path { get; set; }
        public string Category { get; set; }
    }

    public class Admin
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }

    // a cart row: the dish a user ordered
    public class Order
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string Dish { get; set; }
    }
}
