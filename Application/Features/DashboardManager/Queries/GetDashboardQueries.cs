/*
 * Computes the dashboard figures for one user through a MediatR request and handler, and declares
 * chart item shapes that this handler does not fill. The handler reads today's Jalali date string
 * once and takes its first eight characters as a month prefix. It then runs seven awaited queries
 * on the same DataContext, one after another, so the context never runs two queries at once. Only
 * the user-name lookup depends on the request; every other figure covers all rows, whoever asks.
 */
using Application.Common.Helpers;
using Infrastructure.DataAccessManager.EFCore.Contexts;
using MediatR;
using Microsoft.EntityFrameworkCore;

namespace Application.Features.DashboardManager.Queries;

/// <summary>
/// Bar chart series: display settings plus its points, with DataSource starting as an empty list
/// rather than null.
/// </summary>
public class BarSeries
{
    public string Type { get; set; } = string.Empty;
    public string XName { get; set; } = string.Empty;
    public string YName { get; set; } = string.Empty;
    public int Width { get; set; }
    public double ColumnSpacing { get; set; }
    public string Name { get; set; } = string.Empty;
    public string TooltipMappingName { get; set; } = string.Empty;
    public List<BarDataItem> DataSource { get; set; } = [];
}

public class BarDataItem
{
    public string X { get; set; } = string.Empty;
    public int Y { get; set; }
    public string TooltipMappingName { get; set; } = string.Empty;
}

/// <summary>
/// Init-only point for an accumulation chart, with a fractional Y value and a label in Text.
/// </summary>
public class AccummulationChartItem
{
    public string X { get; init; } = string.Empty;
    public double Y { get; init; }
    public string Text { get; init; } = string.Empty;
}

/// <summary>
/// The dashboard's six figures and the name of the user it is shown to.
/// </summary>
public class GetDashboardKpisResult
{
    public string UserName { get; init; } = string.Empty;
    public decimal InventoryValue { get; init; }
    public int TotalProducts { get; init; }
    public int TodayTransactions { get; init; }
    public decimal MonthlySales { get; init; }
    public decimal MonthlyPurchases { get; init; }
    public int OpenDocuments { get; init; }
}

/// <summary>
/// CurrentUserId is used only to look up the display name; it filters none of the figures.
/// </summary>
public class GetDashboardKpisRequest : IRequest<GetDashboardKpisResult>
{
    public int CurrentUserId { get; init; }
}

public class GetDashboardKpisHandler(DataContext context) : IRequestHandler<GetDashboardKpisRequest, GetDashboardKpisResult>
{
    /// <summary>فاکتور فروش — type=2</summary>
    private const int FACTOR_TYPE_INVOICE = 2;

    /// <summary>فاکتور خرید — type=1</summary>
    private const int FACTOR_TYPE_PURCHASE = 1;

    /// <summary>سند قطعی</summary>
    private const string ACC_DOCUMENT_STATE_FINAL = "F";

    /// <summary>
    /// DateTime.Now is local server time, so the server clock decides where "today" and "this
    /// month" begin. today[..8] needs a date string of at least eight characters, or the range
    /// throws. If the helper returned "1403/05/17", thisMonth would be "1403/05/", and FDate values
    /// starting with it would count.
    /// </summary>
    public async Task<GetDashboardKpisResult> Handle(GetDashboardKpisRequest request, CancellationToken cancellationToken)
    {
        var today = PersianDateHelper.ToJalaliDateString(DateTime.Now);
        var thisMonth = today[..8];

        // FirstOrDefaultAsync yields null when no user has this ID; the result then carries an
        // empty name.
        var userName = await context.AppUsers.Where(u => u.ID == request.CurrentUserId)
            .Select(u => u.Name).FirstOrDefaultAsync(cancellationToken);

        // Null supply, price and invoice totals count as zero in the sums. Distinct on (ID,
        // Supply, Price) counts a repeated view row once, but rows for one ID with different
        // supply or price still add separately. TotalProducts counts distinct IDs, so repeated
        // view rows count once.
        return new GetDashboardKpisResult
        {
            UserName = userName ?? string.Empty,
            // Supply × selling price of each stock row, read as KalaInventoryService lists them.
            InventoryValue = await context.KalaPriceShowViews
                .Select(k => new { k.ID, Supply = k.Supply ?? 0, Price = k.PriceForush ?? 0 })
                .Distinct()
                .SumAsync(k => k.Supply * k.Price, cancellationToken),
            // Products in KalaView.
            TotalProducts = await context.KalaViews.Select(k => k.ID).Distinct().CountAsync(cancellationToken),
            // Accounting documents dated today.
            TodayTransactions = await context.AccDocuments.CountAsync(d => d.RDate == today, cancellationToken),
            // Total of this Jalali month's sales invoices.
            MonthlySales = await context.Factors
                .Where(f => f.Type == FACTOR_TYPE_INVOICE && f.FDate!.StartsWith(thisMonth))
                .SumAsync(f => f.TotalFactor ?? 0, cancellationToken),
            // Total of this Jalali month's purchase invoices.
            MonthlyPurchases = await context.Factors
                .Where(f => f.Type == FACTOR_TYPE_PURCHASE && f.FDate!.StartsWith(thisMonth))
                .SumAsync(f => f.TotalFactor ?? 0, cancellationToken),
            // Accounting documents not yet final.
            OpenDocuments = await context.AccDocuments.CountAsync(d => d.State != ACC_DOCUMENT_STATE_FINAL, cancellationToken)
        };
    }
}
