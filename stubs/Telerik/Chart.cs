// Stand-in for Telerik.Blazor's TelerikChart and its parts (ChartTitle, ChartLegend, ChartSeriesItems, ChartSeries,
// ChartSeriesLabels, ChartCategoryAxes, ChartCategoryAxis), with the parameters the Report page sets. It draws no chart:
// it renders a table titled with the chart's title, one row per data item of its series with the category (the
// series' CategoryField, else the category axis' entry of the same index), the value (Field) and, where the labels are
// visible, the label made from their template.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components
{
	public class TelerikChart : ComponentBase
	{
		[Parameter] public RenderFragment ChildContent { get; set; }

		readonly Dictionary<ChartPart, object> parts = new Dictionary<ChartPart, object>();

		// A part calls this with the value it shows; the chart renders again when that value has changed.
		internal void Show(ChartPart part, object value)
		{
			if (parts.TryGetValue(part, out var shown) && Equals(shown, value))
				return;
			parts[part] = value;
			StateHasChanged();
		}

		T Part<T>() where T : ChartPart => parts.Keys.OfType<T>().FirstOrDefault();

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<CascadingValue<TelerikChart>>(0);
			builder.AddAttribute(1, "Value", this);
			builder.AddAttribute(2, "IsFixed", true);
			builder.AddAttribute(3, "ChildContent", ChildContent);
			builder.CloseComponent();

			var series = Part<ChartSeries>();
			var labels = Part<ChartSeriesLabels>();
			var data = series?.Data?.ToList() ?? new List<object>();
			var values = data.Select(item => Convert.ToDecimal(Field.Value(item, series.Field) ?? 0m)).ToList();
			var total = values.Sum();
			builder.OpenElement(4, "table");
			builder.AddAttribute(5, "class", "k-chart");
			builder.OpenElement(6, "caption");
			builder.AddContent(7, Part<ChartTitle>()?.Text);
			builder.CloseElement();
			for (var i = 0; i < data.Count; i++)
			{
				var category = series.CategoryField != null ? Field.Value(data[i], series.CategoryField)
					: Part<ChartCategoryAxis>()?.Categories?.ElementAtOrDefault(i);
				builder.OpenElement(8, "tr");
				builder.OpenElement(10, "th");
				builder.AddContent(11, category?.ToString());
				builder.CloseElement();
				builder.OpenElement(12, "td");
				builder.AddContent(13, values[i].ToString(CultureInfo.InvariantCulture));
				builder.CloseElement();
				if (labels != null && labels.Visible && labels.Template != null)
				{
					builder.OpenElement(14, "td");
					builder.AddContent(15, labels.Label(data[i], total == 0 ? 0 : values[i] / total));
					builder.CloseElement();
				}
				builder.CloseElement();
			}
			builder.CloseElement();
		}
	}

	// A part of a chart: it renders its child parts and shows the chart the value it contributes.
	public abstract class ChartPart : ComponentBase
	{
		[CascadingParameter] public TelerikChart Chart { get; set; }
		[Parameter] public RenderFragment ChildContent { get; set; }

		protected virtual object Shown => null;

		protected override void OnParametersSet() => Chart.Show(this, Shown);

		protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
	}

	public class ChartTitle : ChartPart
	{
		[Parameter] public string Text { get; set; }
		protected override object Shown => Text;
	}

	public class ChartLegend : ChartPart
	{
		[Parameter] public bool Visible { get; set; }
		[Parameter] public ChartLegendPosition Position { get; set; }
	}

	public class ChartSeriesItems : ChartPart { }

	public class ChartSeries : ChartPart
	{
		[Parameter] public ChartSeriesType Type { get; set; }
		[Parameter] public IEnumerable<object> Data { get; set; }
		[Parameter] public string Field { get; set; }
		[Parameter] public string CategoryField { get; set; }
		protected override object Shown => Data;
	}

	public class ChartSeriesLabels : ChartPart
	{
		[Parameter] public ChartSeriesLabelsPosition Position { get; set; }
		[Parameter] public bool Visible { get; set; }
		[Parameter] public string Background { get; set; }
		[Parameter] public string Template { get; set; }
		protected override object Shown => Visible ? Template : null;

		// Fills the template's "#= expression #" parts: dataItem.Field, percentage (the item's share, 0 to 1) and
		// round(expression * number, digits).
		internal string Label(object dataItem, decimal percentage) =>
			Regex.Replace(Template, @"#=\s*(.*?)\s*#", part => Evaluate(part.Groups[1].Value, dataItem, percentage)?.ToString());

		static object Evaluate(string expression, object dataItem, decimal percentage)
		{
			var round = Regex.Match(expression, @"^round\((.*)\*\s*([\d.]+),\s*(\d+)\)$");
			if (round.Success)
				return Math.Round(Convert.ToDecimal(Evaluate(round.Groups[1].Value.Trim(), dataItem, percentage))
					* decimal.Parse(round.Groups[2].Value, CultureInfo.InvariantCulture), int.Parse(round.Groups[3].Value));
			if (expression == "percentage")
				return percentage;
			return expression.StartsWith("dataItem.") ? Components.Field.Value(dataItem, expression.Substring(9)) : expression;
		}
	}

	public class ChartCategoryAxes : ChartPart { }

	public class ChartCategoryAxis : ChartPart
	{
		[Parameter] public IEnumerable<object> Categories { get; set; }
		protected override object Shown => Categories;
	}
}
