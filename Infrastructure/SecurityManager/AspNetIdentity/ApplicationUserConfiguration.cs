using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Infrastructure.SecurityManager.AspNetIdentity;

/// <summary>
/// The Identity user of the IdentityDbContext base, kept in its own table beside the program's
/// Users table.
/// </summary>
public class ApplicationUserConfiguration : IEntityTypeConfiguration<IdentityUser>
{
    public void Configure(EntityTypeBuilder<IdentityUser> builder)
    {
        builder.ToTable("AspNetUsers");
    }
}
