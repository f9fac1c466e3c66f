namespace website.Models
{
    using System;
    using System.Configuration;
    using System.Data.Entity;
    using System.Data.SQLite;
    using System.IO;

    /// <summary>
    /// The shop's database: EF6 over the SQLite file of the connection string "Database1Entities".
    /// A database without tables gets the schema and seed rows of App_Data/Database1.sql.
    /// </summary>
    public class Database1Entities : DbContext
    {
        static Database1Entities()
        {
            Database.SetInitializer<Database1Entities>(null);
        }

        public Database1Entities()
            : base(Connect(), true)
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
            modelBuilder.Entity<Catagory>().ToTable("Catagory");
            modelBuilder.Entity<Publisher>().ToTable("Publisher");
            modelBuilder.Entity<Author>().ToTable("Author");
            modelBuilder.Entity<Book>().ToTable("Book");
            modelBuilder.Entity<Customer>().ToTable("Customer");
            modelBuilder.Entity<Order>().ToTable("Orders");
            modelBuilder.Entity<OrderDetail>().ToTable("OrderDetail");
            modelBuilder.Entity<Admin>().ToTable("Admin").HasKey(a => a.Name);
            modelBuilder.Entity<Contact>().ToTable("Contact");
            modelBuilder.Entity<Order>().HasOptional(o => o.Customer).WithMany(c => c.Orders).HasForeignKey(o => o.Cid);
            modelBuilder.Entity<OrderDetail>().HasOptional(d => d.Order).WithMany(o => o.OrderDetails).HasForeignKey(d => d.Oid);
            modelBuilder.Entity<OrderDetail>().HasOptional(d => d.Book).WithMany(b => b.OrderDetails).HasForeignKey(d => d.Pid);
        }

        static SQLiteConnection Connect()
        {
            var connection = new SQLiteConnection(ConfigurationManager.ConnectionStrings["Database1Entities"].ConnectionString);
            lock (typeof(Database1Entities))
            {
                connection.Open();
                using (var command = new SQLiteCommand("SELECT count(*) FROM sqlite_master", connection))
                    if (Convert.ToInt32(command.ExecuteScalar()) == 0)
                    {
                        command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "Database1.sql"));
                        command.ExecuteNonQuery();
                    }
                connection.Close();
            }
            return connection;
        }
    }
}
