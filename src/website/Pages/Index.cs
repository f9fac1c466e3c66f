/*
 * Builds the site's root page as a hand-written Blazor render tree that leads the user through
 * uploading an order-history report and then shows its analysis. Two injected objects carry all
 * state and behaviour: NavigationBar supplies menu data and navigation, and PrimaryPage holds the
 * file input reference, the date range, the style strings and a tuple of datasets that feed one
 * summary grid, four Telerik charts and an item grid. Buttons call PrimaryPage's ReadFile,
 * ApplyFilter and SaveReport. The markup is rebuilt from PrimaryPage's current values on every
 * render, so after any of those callbacks the page reflects whatever that object changed.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace WebSite.Pages
{
	/// <summary>
	/// Mapped to the application root, so this component is the landing page.
	/// </summary>
	[Route("/")]
	public class Index : ComponentBase
	{
		/// <summary>
		/// Filled by Blazor property injection from the DI container; private setters are enough
		/// because Blazor sets injected properties regardless of access level.
		/// </summary>
		[Inject]
		private NavigationBar NavigationBar { get; set; }

		[Inject]
		private PrimaryPage PrimaryPage { get; set; }

		/// <summary>
		/// Every sequence number below is a fixed literal that grows in source order; Blazor's
		/// diffing relies on each call site keeping its number, so renumbering or reusing one can
		/// break how updates match earlier output.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "style", "height: 80px;");
			// The menu is typed to NavigationBar.MenuItem so the click callback receives the
			// clicked item itself rather than an index.
			builder.OpenComponent<TelerikMenu<NavigationBar.MenuItem>>(2);
			builder.AddAttribute(3, "Data", NavigationBar.MenuItems);
			// Creating the callback with this as receiver makes the component re-render after
			// NavigateTo returns.
			builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<NavigationBar.MenuItem>(this, item => NavigationBar.NavigateTo(item)));
			builder.CloseComponent();
			builder.CloseElement();

			builder.OpenElement(5, "table");
			builder.AddAttribute(6, "style", "border-collapse: separate;border-spacing: 20px;");
			builder.AddMarkupContent(7, "<tr><td><p style=\"font-weight:bold;display:inline;\">Step 1:</p> Download Your Order History Report from Amazon</td></tr>");
			builder.AddMarkupContent(8, "<tr><td><p style=\"display:inline;\">https://www.amazon.com/gp/b2b/reports</p></td></tr>");
			builder.AddMarkupContent(9, "<tr><td><p style=\"font-weight:bold;display:inline;\">Step 2:</p> Select the File</td></tr>");

			builder.OpenElement(10, "tr");
			builder.OpenElement(11, "td");
			builder.OpenElement(12, "input");
			builder.AddAttribute(13, "type", "file");
			// Hands the rendered input element to PrimaryPage so its ReadFile can reach the chosen
			// file; the reference is only assigned after the element has been rendered, so it is
			// not yet set while the first render is being built.
			builder.AddElementReferenceCapture(14, reference => PrimaryPage.FileSelector = reference);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(15, "<tr><td><p style=\"font-weight: bold;display:inline;\">Step 3:</p></td></tr>");

			builder.OpenElement(16, "tr");
			builder.OpenElement(17, "td");
			builder.OpenComponent<TelerikButton>(18);
			// PrimaryPage.ReadFile is passed as a method group, so its signature must fit an
			// EventCallback of MouseEventArgs.
			builder.AddAttribute(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PrimaryPage.ReadFile));
			builder.AddAttribute(20, "Primary", true);
			builder.AddAttribute(21, "ChildContent", (RenderFragment)(content => content.AddContent(22, "Read the Report")));
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();
			// Closes the steps table opened at sequence 5, ending the upload instructions.
			builder.CloseElement();

			builder.OpenElement(23, "div");
			// The style is read from PrimaryPage on each render, and this div wraps the date
			// filter, the report area and the item grid, so that single value governs how the
			// whole results section is displayed.
			builder.AddAttribute(24, "style", PrimaryPage.UiStyle);

			builder.OpenElement(25, "table");

			builder.OpenElement(26, "tr");
			builder.AddMarkupContent(27, "<td>From:</td>");
			builder.OpenElement(28, "td");
			// The expression, together with Value and ValueChanged, forms Blazor's two-way binding
			// triple; the picker reports edits through ValueChanged, and the lambda writes them
			// back to PrimaryPage.StartDate.
			Expression<Func<DateTime>> startDateExpression = () => PrimaryPage.StartDate;
			builder.OpenComponent<TelerikDatePicker<DateTime>>(29);
			builder.AddAttribute(30, "Value", PrimaryPage.StartDate);
			builder.AddAttribute(31, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => PrimaryPage.StartDate = value));
			builder.AddAttribute(32, "ValueExpression", startDateExpression);
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(33, "tr");
			builder.AddMarkupContent(34, "<td>\r\n\t\t\t\tTo:\r\n\t\t\t</td>");
			builder.OpenElement(35, "td");
			// Mirrors the start-date binding for EndDate; only the property targeted differs.
			Expression<Func<DateTime>> endDateExpression = () => PrimaryPage.EndDate;
			builder.OpenComponent<TelerikDatePicker<DateTime>>(36);
			builder.AddAttribute(37, "Value", PrimaryPage.EndDate);
			builder.AddAttribute(38, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => PrimaryPage.EndDate = value));
			builder.AddAttribute(39, "ValueExpression", endDateExpression);
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(40, "tr");
			builder.OpenElement(41, "td");
			builder.AddAttribute(42, "colspan", "2");
			builder.OpenComponent<TelerikButton>(43);
			// Filtering runs only on this click; changing either date by itself just stores the
			// value on PrimaryPage.
			builder.AddAttribute(44, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PrimaryPage.ApplyFilter));
			builder.AddAttribute(45, "Primary", true);
			builder.AddAttribute(46, "ChildContent", (RenderFragment)(content => content.AddContent(47, "Filter")));
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(48, "tr");
			builder.OpenElement(49, "td");
			builder.AddAttribute(50, "colspan", "2");
			builder.OpenComponent<TelerikButton>(51);
			builder.AddAttribute(52, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PrimaryPage.SaveReport));
			builder.AddAttribute(53, "Primary", true);
			builder.AddAttribute(54, "ChildContent", (RenderFragment)(content => content.AddContent(55, "Save Report")));
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();

			// Ends the filter table; the report container that follows is still inside the styled
			// div opened at sequence 23.
			builder.CloseElement();

			builder.AddMarkupContent(56, "<br>");

			builder.OpenElement(57, "div");
			// The id gives other code a stable hook on this container, which spans the summary
			// grid, all four charts and the yearly wrapper, but not the item grid after it.
			builder.AddAttribute(58, "id", "ReportScreenshotArea");

			builder.OpenElement(59, "div");
			builder.AddAttribute(60, "id", "summary-statistics-grid-wrapper");
			// Shows Item1 of PrimaryPage.Datasets as Name and Value columns; sorting, paging and
			// grouping are off, leaving only the filter row.
			builder.OpenComponent<TelerikGrid<Summary>>(61);
			builder.AddAttribute(62, "Data", PrimaryPage.Datasets.Item1);
			builder.AddAttribute(63, "Sortable", false);
			builder.AddAttribute(64, "Pageable", false);
			builder.AddAttribute(65, "Groupable", false);
			builder.AddAttribute(66, "FilterMode", GridFilterMode.FilterRow);
			builder.AddAttribute(67, "Resizable", true);
			builder.AddAttribute(68, "ScrollMode", GridScrollMode.Scrollable);
			builder.AddAttribute(69, "Width", "100");
			builder.AddAttribute(70, "GridColumns", (RenderFragment)(columns =>
			{
				columns.OpenComponent<GridColumn>(71);
				columns.AddAttribute(72, "Field", "Name");
				columns.CloseComponent();
				columns.OpenComponent<GridColumn>(73);
				columns.AddAttribute(74, "Field", "Value");
				columns.CloseComponent();
			}));
			builder.CloseComponent();
			builder.CloseElement();

			builder.OpenComponent<TelerikChart>(75);
			builder.AddAttribute(76, "ChildContent", (RenderFragment)(chart =>
			{
				chart.OpenComponent<ChartTitle>(77);
				chart.AddAttribute(78, "Text", "By Category");
				chart.CloseComponent();
				chart.OpenComponent<ChartLegend>(79);
				chart.AddAttribute(80, "Visible", false);
				chart.AddAttribute(81, "Position", ChartLegendPosition.Right);
				chart.CloseComponent();
				chart.OpenComponent<ChartSeriesItems>(82);
				chart.AddAttribute(83, "ChildContent", (RenderFragment)(seriesItems =>
				{
					seriesItems.OpenComponent<ChartSeries>(84);
					seriesItems.AddAttribute(85, "Type", ChartSeriesType.Donut);
					// Item3 of the datasets drives this donut; TotalSpent sets each slice's size
					// and CategoryIdForDisplay its category, so those strings must match property
					// names on the items.
					seriesItems.AddAttribute(86, "Data", PrimaryPage.Datasets.Item3);
					seriesItems.AddAttribute(87, "Field", "TotalSpent");
					seriesItems.AddAttribute(88, "CategoryField", "CategoryIdForDisplay");
					seriesItems.AddAttribute(89, "ChildContent", (RenderFragment)(series =>
					{
						series.OpenComponent<ChartSeriesLabels>(90);
						series.AddAttribute(91, "Position", ChartSeriesLabelsPosition.OutsideEnd);
						series.AddAttribute(92, "Visible", true);
						series.AddAttribute(93, "Background", "transparent");
						// A client-side template: dataItem is the slice's data object, so the
						// label shows that item's DonutChartLabel text.
						series.AddAttribute(94, "Template", "#= dataItem.DonutChartLabel #");
						series.CloseComponent();
					}));
					seriesItems.CloseComponent();
				}));
				chart.CloseComponent();
			}));
			builder.CloseComponent();

			builder.OpenComponent<TelerikChart>(95);
			builder.AddAttribute(96, "ChildContent", (RenderFragment)(chart =>
			{
				chart.OpenComponent<ChartTitle>(97);
				chart.AddAttribute(98, "Text", "By Brand");
				chart.CloseComponent();
				chart.OpenComponent<ChartLegend>(99);
				chart.AddAttribute(100, "Visible", false);
				chart.AddAttribute(101, "Position", ChartLegendPosition.Right);
				chart.CloseComponent();
				chart.OpenComponent<ChartSeriesItems>(102);
				chart.AddAttribute(103, "ChildContent", (RenderFragment)(seriesItems =>
				{
					seriesItems.OpenComponent<ChartSeries>(104);
					seriesItems.AddAttribute(105, "Type", ChartSeriesType.Donut);
					// The brand donut uses Item6 and groups slices by BrandName.
					seriesItems.AddAttribute(106, "Data", PrimaryPage.Datasets.Item6);
					seriesItems.AddAttribute(107, "Field", "TotalSpent");
					seriesItems.AddAttribute(108, "CategoryField", "BrandName");
					seriesItems.AddAttribute(109, "ChildContent", (RenderFragment)(series =>
					{
						series.OpenComponent<ChartSeriesLabels>(110);
						series.AddAttribute(111, "Position", ChartSeriesLabelsPosition.OutsideEnd);
						series.AddAttribute(112, "Visible", true);
						series.AddAttribute(113, "Background", "transparent");
						// Adds the slice's share of the total to the label; for a percentage of
						// 0.2345 the template computes round(23.45, 1) and shows "label - 23.5%".
						series.AddAttribute(114, "Template", "#= dataItem.DonutChartLabel # - #= round(percentage * 100, 1)#%");
						series.CloseComponent();
					}));
					seriesItems.CloseComponent();
				}));
				chart.CloseComponent();
			}));
			builder.CloseComponent();

			builder.AddMarkupContent(115, "<br>");

			builder.OpenComponent<TelerikChart>(116);
			builder.AddAttribute(117, "ChildContent", (RenderFragment)(chart =>
			{
				chart.OpenComponent<ChartTitle>(118);
				chart.AddAttribute(119, "Text", "By Month");
				chart.CloseComponent();
				chart.OpenComponent<ChartLegend>(120);
				chart.AddAttribute(121, "Visible", false);
				chart.CloseComponent();
				chart.OpenComponent<ChartSeriesItems>(122);
				chart.AddAttribute(123, "ChildContent", (RenderFragment)(seriesItems =>
				{
					seriesItems.OpenComponent<ChartSeries>(124);
					seriesItems.AddAttribute(125, "Type", ChartSeriesType.Bar);
					// The bar values come from Item4.Item1 while the axis labels come from
					// Item4.Item2; the chart pairs them by position, so both lists need the same
					// order and length.
					seriesItems.AddAttribute(126, "Data", PrimaryPage.Datasets.Item4.Item1);
					seriesItems.AddAttribute(127, "Field", "TotalSpent");
					seriesItems.CloseComponent();
				}));
				chart.CloseComponent();
				chart.OpenComponent<ChartCategoryAxes>(128);
				chart.AddAttribute(129, "ChildContent", (RenderFragment)(axes =>
				{
					axes.OpenComponent<ChartCategoryAxis>(130);
					// Supplies the category labels for the bars defined above.
					axes.AddAttribute(131, "Categories", PrimaryPage.Datasets.Item4.Item2);
					axes.CloseComponent();
				}));
				chart.CloseComponent();
			}));
			builder.CloseComponent();

			builder.AddMarkupContent(132, "<br>\r\n\r\n\t\t<br>");

			builder.OpenElement(133, "div");
			// A separate style from PrimaryPage governs only this yearly chart block, so it can be
			// displayed differently from the rest of the report.
			builder.AddAttribute(134, "style", PrimaryPage.UiYearlySpendingsStyle);

			builder.OpenComponent<TelerikChart>(135);
			builder.AddAttribute(136, "ChildContent", (RenderFragment)(chart =>
			{
				chart.OpenComponent<ChartTitle>(137);
				chart.AddAttribute(138, "Text", "By Year");
				chart.CloseComponent();
				chart.OpenComponent<ChartLegend>(139);
				chart.AddAttribute(140, "Visible", false);
				chart.CloseComponent();
				chart.OpenComponent<ChartSeriesItems>(141);
				chart.AddAttribute(142, "ChildContent", (RenderFragment)(seriesItems =>
				{
					seriesItems.OpenComponent<ChartSeries>(143);
					seriesItems.AddAttribute(144, "Type", ChartSeriesType.Bar);
					// Same pairing rule as the monthly chart: Item5.Item1 gives bar values and
					// Item5.Item2 their labels, matched by index.
					seriesItems.AddAttribute(145, "Data", PrimaryPage.Datasets.Item5.Item1);
					seriesItems.AddAttribute(146, "Field", "TotalSpent");
					seriesItems.CloseComponent();
				}));
				chart.CloseComponent();
				chart.OpenComponent<ChartCategoryAxes>(147);
				chart.AddAttribute(148, "ChildContent", (RenderFragment)(axes =>
				{
					axes.OpenComponent<ChartCategoryAxis>(149);
					axes.AddAttribute(150, "Categories", PrimaryPage.Datasets.Item5.Item2);
					axes.CloseComponent();
				}));
				chart.CloseComponent();
			}));
			builder.CloseComponent();

			builder.AddMarkupContent(151, "<br>");
			builder.CloseElement();

			// Closes the report container; the grid that follows sits outside it but still inside
			// the styled outer div.
			builder.CloseElement();

			// Lists every row of Datasets.Item2; with paging off, all rows render at once, while
			// users can sort, group, filter, resize and reorder columns.
			builder.OpenComponent<TelerikGrid<Item>>(152);
			builder.AddAttribute(153, "Data", PrimaryPage.Datasets.Item2);
			builder.AddAttribute(154, "Width", "400px");
			builder.AddAttribute(155, "Sortable", true);
			builder.AddAttribute(156, "Groupable", true);
			builder.AddAttribute(157, "Pageable", false);
			builder.AddAttribute(158, "FilterMode", GridFilterMode.FilterRow);
			builder.AddAttribute(159, "Resizable", true);
			builder.AddAttribute(160, "Reorderable", true);
			builder.AddAttribute(161, "GridToolBar", (RenderFragment)(toolBar =>
				toolBar.AddMarkupContent(162, "<p style=\"text-align:center;\">All Purchased Items</p>")));
			builder.AddAttribute(163, "GridColumns", (RenderFragment)(columns =>
			{
				// The Date column sets no Title, so its header falls back to the field name.
				columns.OpenComponent<GridColumn>(164);
				columns.AddAttribute(165, "Field", "Date");
				columns.CloseComponent();
				columns.OpenComponent<GridColumn>(166);
				columns.AddAttribute(167, "Field", "Id");
				columns.AddAttribute(168, "Title", "Purchase Id");
				columns.CloseComponent();
				columns.OpenComponent<GridColumn>(169);
				columns.AddAttribute(170, "Field", "Title");
				columns.AddAttribute(171, "Title", "Title");
				columns.CloseComponent();
				columns.OpenComponent<GridColumn>(172);
				columns.AddAttribute(173, "Field", "ASIN");
				columns.AddAttribute(174, "Title", "ASIN (Product ID)");
				columns.CloseComponent();
				columns.OpenComponent<GridColumn>(175);
				columns.AddAttribute(176, "Field", "Category");
				columns.AddAttribute(177, "Title", "Category");
				columns.CloseComponent();
				columns.OpenComponent<GridColumn>(178);
				// The Brand column reads the InferredBrand property and is explicitly marked
				// groupable.
				columns.AddAttribute(179, "Field", "InferredBrand");
				columns.AddAttribute(180, "Title", "Brand");
				columns.AddAttribute(181, "Groupable", true);
				columns.CloseComponent();
				columns.OpenComponent<GridColumn>(182);
				columns.AddAttribute(183, "Field", "Total");
				columns.AddAttribute(184, "Title", "Total $");
				columns.CloseComponent();
			}));
			builder.CloseComponent();

			builder.AddMarkupContent(185, "<br>");
			// Closes the outer div opened at sequence 23.
			builder.CloseElement();
		}
	}
}
