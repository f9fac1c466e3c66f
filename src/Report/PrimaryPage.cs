using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Microsoft.VisualBasic.FileIO;

namespace WebSite.Pages
{
	/// <summary>
	/// The state and handlers of the order-history page: reads the Order History Report (the items report, one row per
	/// purchased item), filters it by date and computes what the page shows.
	/// </summary>
	public class PrimaryPage
	{
		private const string Hidden = "display:none;";

		private readonly IJSRuntime js;
		private List<Item> items = new List<Item>();

		public PrimaryPage(IJSRuntime js)
		{
			this.js = js;
			Datasets = Compute(items);
		}

		public ElementReference FileSelector { get; set; }

		public DateTime StartDate { get; set; }

		public DateTime EndDate { get; set; }

		public string UiStyle { get; private set; } = Hidden;

		public string UiYearlySpendingsStyle { get; private set; } = Hidden;

		public (List<Summary>, List<Item>, List<CategoryTotal>, (List<PeriodTotal>, string[]), (List<PeriodTotal>, string[]), List<BrandTotal>) Datasets { get; private set; }

		/// <summary>Reads the file chosen in FileSelector (through report.readFile in wwwroot/report.js) and shows all of it.</summary>
		public async Task ReadFile()
		{
			var text = await js.InvokeAsync<string>("report.readFile", FileSelector);
			if (text == null)
				return;
			items = Parse(text);
			StartDate = items.Count == 0 ? default : items.Min(item => item.Date);
			EndDate = items.Count == 0 ? default : items.Max(item => item.Date);
			Datasets = Compute(items);
			UiStyle = "";
		}

		/// <summary>Keeps the items from StartDate to EndDate and computes everything from them.</summary>
		public void ApplyFilter()
		{
			Datasets = Compute(items.Where(item => item.Date >= StartDate && item.Date <= EndDate).ToList());
		}

		/// <summary>Saves an image of the element ReportScreenshotArea (through report.saveImage in wwwroot/report.js).</summary>
		public async Task SaveReport()
		{
			await js.InvokeVoidAsync("report.saveImage", "ReportScreenshotArea", "OrderHistoryReport.png");
		}

		private static List<Item> Parse(string text)
		{
			var parser = new TextFieldParser(new StringReader(text)) { TextFieldType = FieldType.Delimited, HasFieldsEnclosedInQuotes = true };
			parser.SetDelimiters(",");
			var header = parser.ReadFields().ToList();
			var result = new List<Item>();
			while (!parser.EndOfData)
			{
				var row = parser.ReadFields();
				string field(string name) => row[header.IndexOf(name)];
				result.Add(new Item
				{
					Date = DateTime.Parse(field("Order Date"), CultureInfo.InvariantCulture),
					Id = field("Order ID"),
					Title = field("Title"),
					Category = field("Category"),
					ASIN = field("ASIN/ISBN"),
					InferredBrand = field("Title").Split(' ')[0],
					Total = decimal.Parse(field("Item Total").TrimStart('$'), NumberStyles.Number, CultureInfo.InvariantCulture),
				});
			}
			return result;
		}

		private (List<Summary>, List<Item>, List<CategoryTotal>, (List<PeriodTotal>, string[]), (List<PeriodTotal>, string[]), List<BrandTotal>) Compute(List<Item> shown)
		{
			var total = shown.Sum(item => item.Total);
			var summary = new List<Summary>
			{
				new Summary { Name = "Total Spent", Value = Money(total) },
				new Summary { Name = "Orders", Value = shown.Select(item => item.Id).Distinct().Count().ToString() },
				new Summary { Name = "Items", Value = shown.Count.ToString() },
			};
			var categories = shown.GroupBy(item => CultureInfo.InvariantCulture.TextInfo.ToTitleCase(item.Category.Replace('_', ' ').ToLowerInvariant()))
				.Select(g => new CategoryTotal { CategoryIdForDisplay = g.Key, TotalSpent = g.Sum(item => item.Total), DonutChartLabel = g.Key + " " + Money(g.Sum(item => item.Total)) })
				.OrderByDescending(c => c.TotalSpent).ToList();
			var months = shown.GroupBy(item => new DateTime(item.Date.Year, item.Date.Month, 1)).OrderBy(g => g.Key).ToList();
			var years = shown.GroupBy(item => item.Date.Year).OrderBy(g => g.Key).ToList();
			var brands = shown.GroupBy(item => item.InferredBrand)
				.Select(g => new BrandTotal { BrandName = g.Key, TotalSpent = g.Sum(item => item.Total), DonutChartLabel = g.Key + " " + Money(g.Sum(item => item.Total)) })
				.OrderByDescending(b => b.TotalSpent).ToList();
			// A yearly chart of a single year says nothing the summary does not.
			UiYearlySpendingsStyle = years.Count > 1 ? "" : Hidden;
			return (summary, shown, categories,
				(months.Select(g => new PeriodTotal { TotalSpent = g.Sum(item => item.Total) }).ToList(), months.Select(g => g.Key.ToString("MMM yyyy", CultureInfo.InvariantCulture)).ToArray()),
				(years.Select(g => new PeriodTotal { TotalSpent = g.Sum(item => item.Total) }).ToList(), years.Select(g => g.Key.ToString()).ToArray()),
				brands);
		}

		private static string Money(decimal value) => "$" + value.ToString("0.00", CultureInfo.InvariantCulture);
	}

	/// <summary>A row of the summary grid.</summary>
	public class Summary
	{
		public string Name { get; set; }
		public string Value { get; set; }
	}

	/// <summary>A purchased item: a row of the report.</summary>
	public class Item
	{
		public DateTime Date { get; set; }
		public string Id { get; set; }
		public string Title { get; set; }
		public string ASIN { get; set; }
		public string Category { get; set; }
		/// <summary>The first word of the title, where most product titles name the brand.</summary>
		public string InferredBrand { get; set; }
		public decimal Total { get; set; }
	}

	/// <summary>The spending in one category (a slice of the category chart).</summary>
	public class CategoryTotal
	{
		public decimal TotalSpent { get; set; }
		public string CategoryIdForDisplay { get; set; }
		public string DonutChartLabel { get; set; }
	}

	/// <summary>The spending in one month or year (a bar of the month or year chart).</summary>
	public class PeriodTotal
	{
		public decimal TotalSpent { get; set; }
	}

	/// <summary>The spending on one brand (a slice of the brand chart).</summary>
	public class BrandTotal
	{
		public decimal TotalSpent { get; set; }
		public string BrandName { get; set; }
		public string DonutChartLabel { get; set; }
	}
}
