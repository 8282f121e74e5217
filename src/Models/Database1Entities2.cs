/*
 * Entity Framework context that reaches the database through the configured connection string
 * Database1Entities2, with one set each for accounts and the two room tables.
 */
namespace LINQ.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class Database1Entities2 : DbContext
    {
        public Database1Entities2()
            : base("name=Database1Entities2")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Code First model building is refused, so the model has to come from the entity model
            // metadata named in that connection string.
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<ACCOUNT> ACCOUNTs { get; set; }
        public DbSet<ROOMA> ROOMAs { get; set; }
        public DbSet<ROOMB> ROOMBs { get; set; }
    }
}
