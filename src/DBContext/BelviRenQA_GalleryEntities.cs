/*
 * Entity Framework context bound to the named connection string, with one DbSet per table that
 * DataFacade queries and writes through. Lazy loading is switched off, and the model must come
 * from mapping rather than code, since code-first model building throws.
 */
namespace RenviFen.DBContext
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations.Schema;

    public partial class BelviRenQA_GalleryEntities : DbContext
    {
        public BelviRenQA_GalleryEntities()
            : base("name=BelviRenQA_GalleryEntities")
        {
            // With lazy loading off, navigation properties such as Picture.Gallery are filled only
            // when used inside a query or loaded explicitly.
            this.Configuration.LazyLoadingEnabled = false;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }

        public virtual DbSet<Gallery> Galleries { get; set; }
        public virtual DbSet<GalleryType> GalleryTypes { get; set; }
        public virtual DbSet<ItemPurchase> ItemPurchases { get; set; }
        public virtual DbSet<Payment> Payments { get; set; }
        public virtual DbSet<Picture> Pictures { get; set; }
        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<UserAddress> UserAddresses { get; set; }
        public virtual DbSet<UserPurchase> UserPurchases { get; set; }
    }
}
