/*
 * These bUnit tests render the order-history page with the app's services, fake the browser call
 * that reads the chosen file, and click "Read the Report". They then check the summary grid, the
 * charts by category, brand, month and year, the item table, and the date inputs. A date filter is
 * applied only when Filter is clicked, and it narrows every part of the report. The last two tests
 * check the image-save call and the menu's navigation.
 */
using System;
using System.IO;
using System.Linq;
using AngleSharp.Dom;
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using WebSite.Pages;
using Index = WebSite.Pages.Index;
using Xunit;

namespace Report.Tests
{
	// The order-history page through Index with the app's services; the file's text comes through report.readFile.
	public class ReportTests : BunitContext
	{
		/// <summary>
		/// The two components are registered as scoped services so the rendered page can be given
		/// them by injection. Each test gets its own context and instances.
		/// </summary>
		public ReportTests()
		{
			Services.AddScoped<NavigationBar>();
			Services.AddScoped<PrimaryPage>();
		}

		IRenderedComponent<Index> Read(string file)
		{
			// Matches only calls whose first argument is an `ElementReference`, and answers with
			// the given text. `Read(null)` stands for no file chosen.
			JSInterop.Setup<string>("report.readFile", call => call.Arguments[0] is ElementReference).SetResult(file);
			var page = Render<Index>();
			// `Single` throws unless there is exactly one button with this text.
			page.FindAll("button").Single(b => b.TextContent == "Read the Report").Click();
			return page;
		}

		/// <summary>
		/// The sample CSV is read from the test output folder.
		/// </summary>
		static string Sample => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "SampleReport.csv"));

		/// <summary>
		/// The style of the report area's parent: "display:none;" while hidden, "" once shown.
		/// </summary>
		static string Report(IRenderedComponent<Index> page) => page.Find("#ReportScreenshotArea").ParentElement.GetAttribute("style");

		/// <summary>
		/// Skips grid filter rows and joins each row's cell texts with "|", giving for example
		/// "Total Spent|$180.82".
		/// </summary>
		static string[] Rows(IElement table) => table.QuerySelectorAll("tr:not(.k-filter-row)").Select(tr => string.Join("|", tr.Children.Select(c => c.TextContent))).ToArray();

		/// <summary>
		/// A chart table is found by its caption, which must be unique.
		/// </summary>
		static IElement Chart(IRenderedComponent<Index> page, string title) => page.FindAll("table.k-chart").Single(t => t.QuerySelector("caption").TextContent == title);

		[Fact]
		public void BeforeAFileIsReadOnlyTheStepsShow()
		{
			var page = Read(null);
			Assert.Contains("Step 2:", page.Markup);
			Assert.Equal("display:none;", Report(page));
		}

		[Fact]
		public void ReadingTheSampleFillsTheSummaryChartsAndItems()
		{
			var page = Read(Sample);
			Assert.Equal("", Report(page));
			Assert.Equal(new[] { "Name|Value", "Total Spent|$180.82", "Orders|5", "Items|7" }, Rows(page.Find("#summary-statistics-grid-wrapper table")));
			Assert.Equal(new[] { "Kitchen|53.93|Kitchen $53.93", "Personal Computer|45.88|Personal Computer $45.88", "Cellular Phone|41.02|Cellular Phone $41.02", "Abis Book|39.99|Abis Book $39.99" }, Rows(Chart(page, "By Category")));
			// The share is 53.93 / 180.82 = 29.8%.
			Assert.Equal("OXO|53.93|OXO $53.93 - 29.8%", Rows(Chart(page, "By Brand"))[0]);
			Assert.Equal(new[] { "Nov 2022|30.76", "Dec 2022|39.99", "Jan 2023|23.75", "Feb 2023|64.74", "Mar 2023|21.58" }, Rows(Chart(page, "By Month")));
			// 30.76 + 39.99 = 70.75 for 2022, and 23.75 + 64.74 + 21.58 = 110.07 for 2023;
			// together they make 180.82.
			Assert.Equal(new[] { "2022|70.75", "2023|110.07" }, Rows(Chart(page, "By Year")));
			var items = Rows(page.FindAll("table").Last());
			// A header row plus the seven items.
			Assert.Equal(8, items.Length);
			Assert.EndsWith("|111-0000001-0000001|Anker USB C Charger, 20W|B000000001|CELLULAR_PHONE|Anker|17.27", items[1]);
			// The date inputs start at the first and last order dates.
			Assert.Equal(new[] { "2022-11-05", "2023-03-30" }, page.FindAll("input[type=date]").Select(i => i.GetAttribute("value")));
			// With two years of data, the yearly chart's container is shown.
			Assert.Equal("", Chart(page, "By Year").ParentElement.GetAttribute("style"));
		}

		[Fact]
		public void FilteringByDatesNarrowsEverythingAndHidesTheYearlyChartOfOneYear()
		{
			var page = Read(Sample);
			page.FindAll("input[type=date]")[0].Change("2023-01-01");
			// Changing a date alone leaves the totals as they were until Filter is clicked.
			Assert.Equal("Total Spent|$180.82", Rows(page.Find("#summary-statistics-grid-wrapper table"))[1]);
			page.FindAll("button").Single(b => b.TextContent == "Filter").Click();
			// Only the 2023 months remain: 110.07 across three orders.
			Assert.Equal(new[] { "Name|Value", "Total Spent|$110.07", "Orders|3", "Items|4" }, Rows(page.Find("#summary-statistics-grid-wrapper table")));
			Assert.Equal(3, Rows(Chart(page, "By Category")).Length);
			// The same 53.93 now makes up 53.93 / 110.07 = 49.0%.
			Assert.Equal("OXO|53.93|OXO $53.93 - 49.0%", Rows(Chart(page, "By Brand"))[0]);
			Assert.Equal(new[] { "Jan 2023|23.75", "Feb 2023|64.74", "Mar 2023|21.58" }, Rows(Chart(page, "By Month")));
			Assert.Equal(new[] { "2023|110.07" }, Rows(Chart(page, "By Year")));
			// With only one year left, the yearly chart's container is hidden.
			Assert.Equal("display:none;", Chart(page, "By Year").ParentElement.GetAttribute("style"));
			// A header row plus the four remaining items.
			Assert.Equal(5, Rows(page.FindAll("table").Last()).Length);
		}

		[Fact]
		public void SavingTheReportCapturesItsArea()
		{
			var page = Read(Sample);
			// The save call must name the report area and the file name "OrderHistoryReport.png".
			JSInterop.SetupVoid("report.saveImage", "ReportScreenshotArea", "OrderHistoryReport.png").SetVoidResult();
			page.FindAll("button").Single(b => b.TextContent == "Save Report").Click();
			JSInterop.VerifyInvoke("report.saveImage");
		}

		[Fact]
		public void TheMenuNavigates()
		{
			var page = Read(null);
			page.Find("ul.k-menu a").Click();
			// The menu's first link records exactly one navigation, to "/".
			Assert.Equal("/", Services.GetRequiredService<BunitNavigationManager>().History.Single().Uri);
		}
	}
}
