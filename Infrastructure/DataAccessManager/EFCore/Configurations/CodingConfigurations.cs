/*
 * Maps CodingCategory and Coding to their tables with ID as the key, and ties each Coding to a
 * category by CodingCategoryId.
 */
using Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Infrastructure.DataAccessManager.EFCore.Configurations;

public class CodingCategoryConfiguration : IEntityTypeConfiguration<CodingCategory>
{
    public void Configure(EntityTypeBuilder<CodingCategory> builder)
    {
        builder.ToTable("CodingCategory");
        builder.HasKey(x => x.ID);
    }
}

/// <summary>
/// The relationship has no navigation on either side; it only constrains CodingCategoryId.
/// </summary>
public class CodingConfiguration : IEntityTypeConfiguration<Coding>
{
    public void Configure(EntityTypeBuilder<Coding> builder)
    {
        builder.ToTable("Coding");
        builder.HasKey(x => x.ID);
        // Each item belongs to one category; a category with items cannot be deleted.
        builder.HasOne<CodingCategory>().WithMany().HasForeignKey(x => x.CodingCategoryId).OnDelete(DeleteBehavior.Restrict);
    }
}
