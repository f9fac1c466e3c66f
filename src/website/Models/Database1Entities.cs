/*
 * Maps the bookstore's entity types to their tables and links orders to customers and order
 * details to orders and books. The connection comes from ScriptedSQLite.Open, which runs the seed
 * script before EF first uses the database.
 */
namespace website.Models
{
    using System.Data.Entity;

    /// <summary>
    /// The bookstore's database: EF6 over the SQLite file of the connection string "Database1Entities".
    /// A database without tables gets the schema and seed rows of App_Data/Database1.sql.
    /// </summary>
    public class Database1Entities : DbContext
    {
        static Database1Entities()
        {
            // A null initializer means EF never creates or checks the schema. The schema comes
            // only from the script.
            Database.SetInitializer<Database1Entities>(null);
        }

        public Database1Entities()
            : base(Website.Models.ScriptedSQLite.Open("Database1Entities", "Database1.sql"), true)
        {
        }

        public DbSet<Catagory> Catagories { get; set; }
        public DbSet<Publisher> Publishers { get; set; }
        public DbSet<Author> Authors { get; set; }
        public DbSet<Book> Books { get; set; }
        public DbSet<Customer> Customers { get; set; }
        public DbSet<Order> Orders { get; set; }
        public DbSet<OrderDetail> OrderDetails { get; set; }
        public DbSet<Admin> Admins { get; set; }
        public DbSet<Contact> Contacts { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Gives explicit table names, since the tables do not follow EF's pluralized defaults
            // (Order maps to "Orders").
            modelBuilder.Entity<Catagory>().ToTable("Catagory");
            modelBuilder.Entity<Publisher>().ToTable("Publisher");
            modelBuilder.Entity<Author>().ToTable("Author");
            modelBuilder.Entity<Book>().ToTable("Book");
            modelBuilder.Entity<Customer>().ToTable("Customer");
            modelBuilder.Entity<Order>().ToTable("Orders");
            modelBuilder.Entity<OrderDetail>().ToTable("OrderDetail");
            // Admin has no Id, so Name is the key. Two admins with the same Name cannot both be
            // stored.
            modelBuilder.Entity<Admin>().ToTable("Admin").HasKey(a => a.Name);
            modelBuilder.Entity<Contact>().ToTable("Contact");
            // An order may have no customer. Cid holds the customer's key.
            modelBuilder.Entity<Order>().HasOptional(o => o.Customer).WithMany(c => c.Orders).HasForeignKey(o => o.Cid);
            // Oid holds the key of the detail's order, and a detail may have none.
            modelBuilder.Entity<OrderDetail>().HasOptional(d => d.Order).WithMany(o => o.OrderDetails).HasForeignKey(d => d.Oid);
            // Pid holds the key of the detail's book.
            modelBuilder.Entity<OrderDetail>().HasOptional(d => d.Book).WithMany(b => b.OrderDetails).HasForeignKey(d => d.Pid);
        }
    }
}
