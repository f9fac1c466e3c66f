// Stand-in for the Telerik.Blazor enums that the Report page (src/website/Pages/Index.cs) sets: only the members it uses.
namespace Telerik.Blazor
{
	public enum GridFilterMode { None, FilterRow }

	public enum GridScrollMode { Scrollable }

	public enum ChartSeriesType { Donut, Bar }

	public enum ChartLegendPosition { Right }

	public enum ChartSeriesLabelsPosition { OutsideEnd }
}
