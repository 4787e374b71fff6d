/*
 * Registers the application layer in the dependency-injection container: MediatR handlers found in
 * this assembly, two pipeline behaviours, the scoped implementations behind the Common.Services
 * interfaces, and FluentValidation validators. AddApplicationLayer is the single entry point and
 * returns the same collection, so calls can be chained.
 */
using System.Reflection;
using Application.Common.Repositories;
using Application.Common.Services.CodingManager;
using Application.Common.Services.CurrentUser;
using Application.Common.Services.FileDocumentManager;
using Application.Common.Services.FileImageManager;
using Application.Common.Services.IdentityManager;
using Application.Common.Services.InvoiceDocumentManager;
using Application.Common.Services.InvoiceManager;
using Application.Common.Services.InvoicePageManager;
using Application.Common.Services.KalaInventoryManager;
using Application.Common.Services.LedgerManager;
using Application.Common.Services.OrdersListPageManager;
using Application.Common.Services.ProductProfileManager;
using Application.Common.Services.ReceiptTransferManager;
using Application.Common.Services.ReceiptVoucherManager;
using Application.Common.Services.SecurityManager;
using Application.Common.Services.WaybillManager;
using Application.Features.CodingManager;
using Application.Features.FileStorageManager;
using Application.Features.IdentityManager;
using Application.Features.InvoiceDocumentManager;
using Application.Features.InvoiceManager;
using Application.Features.InvoicePageManager;
using Application.Features.KalaInventoryManager;
using Application.Features.LedgerManager;
using Application.Features.OrdersListPageManager;
using Application.Features.ProductProfileManager;
using Application.Features.SecurityManager;
using Application.Features.WaybillManager;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.DependencyInjection;

namespace Application;

public static class DependencyInjection
{
    public static IServiceCollection AddApplicationLayer(this IServiceCollection services)
    {
        // MediatR
        services.AddMediatR(x =>
        {
            // Scans only the executing assembly, the one holding this class, for handlers and
            // other MediatR types; handlers placed in another assembly are not picked up here.
            x.RegisterServicesFromAssembly(Assembly.GetExecutingAssembly());
            // MediatR nests behaviours in registration order, so this logging behaviour is
            // outermost and the validation behaviour below runs inside it; swapping the two lines
            // swaps that nesting. Transient lifetime gives each resolution its own instance.
            x.AddBehavior(typeof(IPipelineBehavior<,>), typeof(Common.Behaviors.LoggingBehaviour<,>), ServiceLifetime.Transient);
            x.AddBehavior(typeof(IPipelineBehavior<,>), typeof(Common.Behaviors.ValidationBehaviour<,>), ServiceLifetime.Transient);
        });

        // Each service is scoped: one instance per DI scope, shared by everything resolved within
        // that scope. Each interface is registered once here; adding a second AddScoped for the
        // same interface would make plain resolution return the later one.
        services.AddScoped<IInvoiceService, InvoiceService>();
        services.AddScoped<IWaybillService, WaybillService>();
        services.AddScoped<IInvoicePageService, InvoicePageService>();
        services.AddScoped<ICurrentUserService, CurrentUserService>();
        services.AddScoped<IPermissionCheckService, PermissionCheckService>();
        services.AddScoped<ISecurityService, SecurityService>();
        services.AddScoped<IInvoiceLookupService, InvoiceLookupService>();
        services.AddScoped<ISettingListResolverService, SettingListResolverService>();
        services.AddScoped<IUserGroupResolverService, UserGroupResolverService>();
        services.AddScoped<ICodingService, CodingService>();
        services.AddScoped<IReceiptVoucherService, ReceiptVoucherService>();
        services.AddScoped<IReceiptTransferService, ReceiptTransferService>();
        services.AddScoped<ILedgerService, LedgerService>();
        services.AddScoped<IProductProfileService, ProductProfileService>();
        services.AddScoped<IOrdersListPageService, OrdersListPageService>();
        services.AddScoped<IKalaInventoryService, KalaInventoryService>();
        services.AddScoped<IFileImageService, FileImageService>();
        services.AddScoped<IFileDocumentService, FileDocumentService>();
        // Registers each FluentValidation validator found in this assembly against its
        // IValidator<T> interface, with the library's default scoped lifetime.
        services.AddValidatorsFromAssemblies(new[] { Assembly.GetExecutingAssembly() });

        return services;
    }
}
