namespace Application.Features.DashboardManager.Queries;

/// <summary>
/// All strings default to empty and DataSource to an empty list, so consumers never see null here.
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
/// The properties are init-only, so a point is fixed once built, unlike the settable bar types.
/// </summary>
public class AccummulationChartItem
{
    public string X { get; init; } = string.Empty;
    public double Y { get; init; }
    public string Text { get; init; } = string.Empty;
}
