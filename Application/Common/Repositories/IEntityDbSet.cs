/*
 * Exposes Entity Framework Core DbSet properties for ten entity types, so code holding this
 * interface can query and change those sets through LINQ without a per-entity repository.
 */
namespace Application.Common.Repositories;

using Domain.Entities;
using Microsoft.EntityFrameworkCore;

public interface IEntityDbSet
{
    public DbSet<HesabView> HesabView { get; set; }
    public DbSet<FileImage> FileImage { get; set; }
    public DbSet<FileDocument> FileDocument { get; set; }
    public DbSet<Coding> Coding { get; set; }
    public DbSet<CodingCategory> CodingCategory { get; set; }
    public DbSet<NumberSequence> NumberSequence { get; set; }
    public DbSet<ProductGroup> ProductGroup { get; set; }
    public DbSet<FinancialYear> FinancialYear { get; set; }
    public DbSet<HesabBankShakhsiView> HesabBankShakhsiView { get; set; }
    /// <summary>
    /// Unlike the other properties, this one is plural-named while its entity type is Tablet.
    /// </summary>
    public DbSet<Tablet> Tablets { get; set; }
}
