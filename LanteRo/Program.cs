using Application;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using Microsoft.EntityFrameworkCore;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.WebEncoders;

var builder = WebApplication.CreateBuilder(args);

// SqlServer is the desktop program's database; PostgreSql is the stand-in of the development
// setting (stubs/database).
var connectionString = builder.Configuration.GetConnectionString("DefaultConnection");
builder.Services.AddDbContext<DataContext>(options =>
{
    if (builder.Configuration["DatabaseProvider"] == "PostgreSql")
        options.UseNpgsql(connectionString);
    else
        options.UseSqlServer(connectionString);
});
builder.Services.AddScoped<IQueryContext>(sp => sp.GetRequiredService<DataContext>());
builder.Services.AddHttpContextAccessor();
builder.Services.AddApplicationLayer();
builder.Services.AddLocalization();
// Persian text is written as it is, not as character references.
builder.Services.Configure<WebEncoderOptions>(o => o.TextEncoderSettings = new TextEncoderSettings(UnicodeRanges.All));
builder.Services.AddControllers();
builder.Services.AddRazorPages(options =>
{
    options.RootDirectory = "/FrontEnd/Pages";
    options.Conventions.AddPageRoute("/Dashboards/DefaultDashboard", "");
}).AddViewLocalization();

var app = builder.Build();

app.UseStaticFiles();
// Front-end packages installed by npm (package.json beside this file).
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.Combine(app.Environment.ContentRootPath, "node_modules")),
    RequestPath = "/node_modules"
});
app.MapControllers();
app.MapRazorPages();

app.Run();

public partial class Program;
