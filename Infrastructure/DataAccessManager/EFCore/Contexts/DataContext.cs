/*
 * Builds the Entity Framework Core model for the application: the ASP.NET Identity tables from the
 * base context, plus the domain's tables and database views. Each DbSet exposes one mapped type
 * for querying. Types mapped to views are keyless, so EF Core reads them but does not track or
 * save them. Tables get explicit names, schemas and keys so the defaults drawn from DbSet names do
 * not apply. FromSqlInterpolated lets callers run raw SQL against any type in this model.
 */
using Domain.Entities;
using Domain.Entities.Single;
using Domain.Entities.Views;
using Infrastructure.SecurityManager.AspNetIdentity;
using Domain.Entities.Kala;
using Infrastructure.DataAccessManager.EFCore.Configurations;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using CodingCategory = Domain.Entities.CodingCategory;
using HesabView = Domain.Entities.HesabView;

namespace Infrastructure.DataAccessManager.EFCore.Contexts;

/// <summary>
/// The options go straight to IdentityDbContext, which adds the Identity user, role and claim
/// tables next to the sets below.
/// </summary>
public class DataContext(DbContextOptions<DataContext> options) : IdentityDbContext(options), IQueryContext
{
    /// <summary>
    /// Interpolated values become database parameters rather than text spliced into the SQL. For
    /// example, $"select * from dbo.KalaView where ID = {id}" sends id as a parameter. T must be a
    /// type mapped in this model, keyless or keyed.
    /// </summary>
    public IQueryable<T> FromSqlInterpolated<T>(FormattableString sql) where T : class => Set<T>().FromSqlInterpolated(sql);

    public DbSet<Users> Users { get; set; }
    public DbSet<FileImage> FileImage { get; set; }
    public DbSet<FileDocument> FileDocument { get; set; }
    public DbSet<CodingCategory> CodingCategory { get; set; }
    public DbSet<Coding> Coding { get; set; }
    public DbSet<NumberSequence> NumberSequence { get; set; }
    public DbSet<ProductGroup> ProductGroup { get; set; }

    public DbSet<FinancialYear> FinancialYear { get; set; }

    public DbSet<HesabBankShakhsiView> HesabBankShakhsiView { get; set; }

    /// <summary>
    /// The alias makes this Domain.Entities.HesabView, which is keyed by ID. HesabViews below is
    /// the keyless Views type; both read the view HesabView.
    /// </summary>
    public DbSet<HesabView> HesabView { get; set; }
    public DbSet<Domain.Entities.Views.HesabView> HesabViews { get; set; }
    /// <summary>
    /// This property has no setter, so the context never assigns it. Each read returns
    /// Set&lt;Havaleh&gt;() instead.
    /// </summary>
    public DbSet<Havaleh> Havalehs => Set<Havaleh>();

    public DbSet<AccDocumentHavaleh> AccDocumentHavalehs => Set<AccDocumentHavaleh>();

    public DbSet<AppUser> AppUsers { get; set; }
    public DbSet<UserGroupPermission> UserGroupPermissions { get; set; }
    public DbSet<Factor> Factors { get; set; }
    public DbSet<FactorMoreInfo> FactorMoreInfos { get; set; }
    public DbSet<FactorFast> FactorFasts { get; set; }
    public DbSet<FactorDetail> FactorDetails { get; set; }

    public DbSet<ExtraFactorEntity> ExtraFactors { get; set; }
    public DbSet<TypeExtraFactorEntity> TypeExtraFactors { get; set; }

    public DbSet<FinancialYearEntity> FinancialYears { get; set; }
    public DbSet<StoreReceipt> StoreReceipts { get; set; }
    public DbSet<StoreReceiptDetail> StoreReceiptDetails { get; set; }
    public DbSet<StoreRecieptFactor> StoreRecieptFactors { get; set; }

    public DbSet<AccDocument> AccDocuments { get; set; }
    public DbSet<AccDocumentDetail> AccDocumentDetails { get; set; }
    public DbSet<AccDocumentFactorGhabz> AccDocumentFactorGhabzs { get; set; }
    public DbSet<AccountUser> AccountUsers { get; set; }

    public DbSet<KalaView> KalaViews { get; set; }

    public DbSet<KalaPriceShowView> KalaPriceShowViews { get; set; }

    public DbSet<KalaUnitView> KalaUnitViews { get; set; }

    public DbSet<SettingListView> SettingListViews { get; set; }
    public DbSet<SettingView> SettingsViews { get; set; }
    public DbSet<WaybillHeaderRow> WaybillHeaderRows { get; set; }
    public DbSet<GroupKala> GroupKalas { get; set; }
    public DbSet<KalaGroups> KalaGroups { get; set; }
    public DbSet<KalaPriceView> KalaPriceViews { get; set; }
    public DbSet<Ghabz> Ghabzs { get; set; }
    public DbSet<ChequeStateGhabz> ChequeStateGhabzs { get; set; }
    public DbSet<GhabzDetail> GhabzDetails { get; set; }
    
    public DbSet<Pose> Poses { get; set; }
    public DbSet<Tablet> Tablets { get; set; }
    
    public DbSet<FactorView> FactorViews { get; set; }
    public DbSet<StoreReceiptView> StoreReceiptViews { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // The base call configures the Identity entities and must come first. Without it those
        // tables lack keys, and model building fails.
        base.OnModelCreating(modelBuilder);
        modelBuilder.ApplyConfiguration(new ApplicationUserConfiguration());
        // Keyless types have no table key, so they serve only as read results, such as raw SQL
        // rows, and are never tracked for changes.
        modelBuilder.Entity<SingleEntity>().HasNoKey();
        modelBuilder.Entity<CheckHesabEntity>().HasNoKey();


        modelBuilder.ApplyConfiguration(new CodingConfiguration());
        modelBuilder.ApplyConfiguration(new CodingCategoryConfiguration());

        // This type is given a key, so its rows can be tracked even though the source is a view.
        // Note that no schema is passed here, unlike the mapping below.
        modelBuilder.Entity<HesabView>()
            .ToView("HesabView")
            .HasKey(x => x.ID);

        modelBuilder.Entity<Domain.Entities.Views.HesabView>(e =>
        {
            e.HasNoKey();
            e.ToView("HesabView", "dbo");
        });
        
        modelBuilder.Entity<KalaView>(e =>
        {
            e.HasNoKey();
            e.ToView("KalaView", "dbo");
        });
        
        modelBuilder.Entity<KalaPriceShowView>(e =>
        {
            e.HasNoKey();
            e.ToView("KalaPriceShowView", "dbo");
        });
        
        modelBuilder.Entity<KalaUnitView>(e =>
        {
            e.HasNoKey();
            e.ToView("KalaUnitView", "dbo");
        });
        
        modelBuilder.Entity<SettingListView>(e =>
        {
            e.HasNoKey();
            e.ToView("SettingListView", "dbo");
        });
        modelBuilder.Entity<SettingView>(e =>
        {
            e.HasNoKey();
            // The view name SettingsView differs from the type name, so it must be given
            // explicitly.
            e.ToView("SettingsView", "dbo");
        });
        modelBuilder.Entity<WaybillHeaderRow>(e =>
        {
            e.HasNoKey();
            // With a null view and no table, EF Core maps this type to no database object. Its
            // rows can only come from SQL the caller supplies, and migrations create nothing for
            // it.
            e.ToView((string?)null);
        });

        modelBuilder.Entity<GroupKala>(e =>
        {
            e.ToTable("GroupKala", "dbo");
            e.HasKey(x => x.ID);
        });
        modelBuilder.Entity<KalaGroups>(e =>
        {
            e.ToTable("KalaGroups", "dbo");
            // The composite key lets a group–item pair occur once. Tracking two rows with the same
            // pair, say GroupKalaID 3 and KalaID 7, throws.
            e.HasKey(x => new
            {
                x.GroupKalaID,
                x.KalaID
            });
        });

        modelBuilder.Entity<KalaPriceView>(e =>
        {
            e.HasNoKey();
            e.ToView("KalaPriceView", "dbo");
        });
        
        // Without ToTable, EF Core would name the table after the DbSet property, Ghabzs. The same
        // holds for Pose versus Poses and ChequeStateGhabz versus ChequeStateGhabzs.
        modelBuilder.Entity<Ghabz>(e =>
        {
            e.ToTable("Ghabz", "dbo");
            e.HasKey(x => x.ID);
        });
        modelBuilder.Entity<GhabzDetail>(e =>
        {
            e.ToTable("GhabzDetails", "dbo");
            e.HasKey(x => x.ID);
        });
        modelBuilder.Entity<Pose>(e =>
        {
            e.ToTable("Pose", "dbo");
            e.HasKey(x => x.ID);
        });
        modelBuilder.Entity<ChequeStateGhabz>(e =>
        {
            e.ToTable("ChequeStateGhabz", "dbo");
            e.HasKey(x => x.ID);
        });
        
        modelBuilder.Entity<FactorView>(e =>
        {
            e.HasNoKey();
            e.ToView("FactorView", "dbo");
        });
        
        modelBuilder.Entity<StoreReceiptView>(e =>
        {
            e.HasNoKey();
            e.ToView("StoreReceiptView", "dbo");
        });
        modelBuilder.Entity<Tablet>(e =>
        {
            e.ToTable("Tablet", "dbo");
            e.HasKey(x => x.Id);
        });

        // Like SingleEntity, this type has no key and only carries query results.
        modelBuilder.Entity<SingleEntityString>().HasNoKey();

        // A given Havaleh and AccDocument can be linked once, since the pair is the key.
        modelBuilder.Entity<AccDocumentHavaleh>()
            .HasKey(x => new {x.HavalaId, x.AccDocumentId});

        // FactorID is both the primary key and the foreign key to Factor, so each Factor has at
        // most one FactorFast row. Deleting a Factor cascades to that row. The table name is given
        // explicitly; otherwise it would default to FactorFasts, with no schema.
        modelBuilder.Entity<FactorFast>(builder =>
        {
            builder.ToTable("FactorFast");
            builder.HasKey(x => x.FactorID);
            builder.HasOne(x => x.Factor).WithMany().HasForeignKey(x => x.FactorID).OnDelete(DeleteBehavior.Cascade);
                
        });
    }
}
