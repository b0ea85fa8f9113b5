using ClientCMS.Data.Models.POCO;
using ClientCMS.Data.Models.POCO.Config;
using Microsoft.EntityFrameworkCore;

namespace ClientCMS.Data
{
    /// <summary>
    /// The CMS database. The web application hands it, with its provider and connection, to each
    /// business class.
    /// </summary>
    public class EFGCMSContext : DbContext
    {
        public EFGCMSContext(DbContextOptions<EFGCMSContext> options) : base(options)
        {
        }

        public DbSet<Page> Pages { get; set; }
        public DbSet<Section> Sections { get; set; }
        public DbSet<SectionDataCarrier> SectionDataCarriers { get; set; }
        public DbSet<Item> Items { get; set; }
        public DbSet<SectionType> SectionTypes { get; set; }
        public DbSet<SectionTypeItem> SectionTypeItems { get; set; }
        public DbSet<DataType> DataTypes { get; set; }
        public DbSet<DataTypeGroup> DataTypeGroups { get; set; }
        public DbSet<Language> Languages { get; set; }
        public DbSet<Menu> Menus { get; set; }
        public DbSet<MenuItem> MenuItems { get; set; }
        public DbSet<Medium> Media { get; set; }
        public DbSet<MediaType> MediaTypes { get; set; }
        public DbSet<User> User { get; set; }
        public DbSet<Role> Role { get; set; }
        public DbSet<RolePermession> RolePermession { get; set; }
        public DbSet<UserPermession> UserPermession { get; set; }
        public DbSet<Job> Job { get; set; }
        public DbSet<price_history> price_history { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // An item belongs to its data carrier, so removing a section takes its carriers and
            // their items with it.
            modelBuilder.Entity<SectionDataCarrier>().HasMany(c => c.Items).WithOne(i => i.SectionDataCarrier).OnDelete(DeleteBehavior.Cascade);
        }
    }
}
