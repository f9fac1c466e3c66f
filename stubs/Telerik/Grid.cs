// Stand-in for Telerik.Blazor's TelerikGrid and GridColumn, with the parameters the Report page sets: the grid renders
// its toolbar and a plain table of the bound fields of its Data, one column per GridColumn (headed by Title, else Field).
// With Sortable, a click on a column's title sorts the rows by its field (a second click, descending); with FilterRow, a
// row of text boxes under the titles keeps the rows whose cell text contains what is typed in each; with Groupable, a
// list above the table groups the rows by a groupable column (a group row per value, its rows under it). Paging, resizing
// and reordering are taken as parameters and not offered.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components
{
	public class TelerikGrid<TItem> : ComponentBase, IColumnHost
	{
		[Parameter] public IEnumerable<TItem> Data { get; set; }
		[Parameter] public bool Sortable { get; set; }
		[Parameter] public bool Pageable { get; set; }
		[Parameter] public bool Groupable { get; set; }
		[Parameter] public GridFilterMode FilterMode { get; set; }
		[Parameter] public bool Resizable { get; set; }
		[Parameter] public bool Reorderable { get; set; }
		[Parameter] public GridScrollMode ScrollMode { get; set; }
		[Parameter] public string Width { get; set; }
		[Parameter] public RenderFragment GridToolBar { get; set; }
		[Parameter] public RenderFragment GridColumns { get; set; }

		readonly List<GridColumn> columns = new List<GridColumn>();
		readonly Dictionary<string, string> filters = new Dictionary<string, string>();
		string sortField, groupField;
		bool descending;

		void IColumnHost.Add(GridColumn column)
		{
			columns.Add(column);
			StateHasChanged();
		}

		static string Text(TItem item, string field) => Field.Value(item, field)?.ToString() ?? "";

		void Sort(string field)
		{
			descending = sortField == field && !descending;
			sortField = field;
		}

		IEnumerable<TItem> Rows()
		{
			var rows = (Data ?? Array.Empty<TItem>()).Where(item => filters.All(f => Text(item, f.Key).Contains(f.Value, StringComparison.OrdinalIgnoreCase)));
			if (sortField == null)
				return rows;
			return descending ? rows.OrderByDescending(item => Field.Value(item, sortField)) : rows.OrderBy(item => Field.Value(item, sortField));
		}

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "k-grid");
			builder.AddContent(2, GridToolBar);
			// The columns render nothing; they join this grid as they start.
			builder.OpenComponent<CascadingValue<IColumnHost>>(3);
			builder.AddAttribute(4, "Value", this);
			builder.AddAttribute(5, "IsFixed", true);
			builder.AddAttribute(6, "ChildContent", GridColumns);
			builder.CloseComponent();
			if (Groupable)
			{
				builder.OpenElement(20, "label");
				builder.AddContent(21, "Group by ");
				builder.OpenElement(22, "select");
				builder.AddAttribute(23, "value", groupField ?? "");
				builder.AddAttribute(24, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => groupField = (string)e.Value == "" ? null : (string)e.Value));
				builder.OpenElement(25, "option");
				builder.AddAttribute(26, "value", "");
				builder.CloseElement();
				foreach (var column in columns.Where(c => c.Groupable))
				{
					builder.OpenElement(27, "option");
					builder.AddAttribute(28, "value", column.Field);
					builder.AddContent(29, column.Title ?? column.Field);
					builder.CloseElement();
				}
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.OpenElement(7, "table");
			builder.AddAttribute(8, "style", Width == null ? null : "width:" + Width);
			builder.OpenElement(9, "tr");
			foreach (var column in columns)
			{
				builder.OpenElement(10, "th");
				if (Sortable)
					builder.AddAttribute(30, "onclick", EventCallback.Factory.Create(this, () => Sort(column.Field)));
				builder.AddContent(11, column.Title ?? column.Field);
				builder.AddContent(31, column.Field != sortField ? null : descending ? " \u25bc" : " \u25b2");
				builder.CloseElement();
			}
			builder.CloseElement();
			if (FilterMode == GridFilterMode.FilterRow)
			{
				builder.OpenElement(32, "tr");
				builder.AddAttribute(33, "class", "k-filter-row");
				foreach (var column in columns)
				{
					builder.OpenElement(34, "td");
					builder.OpenElement(35, "input");
					builder.AddAttribute(36, "value", filters.GetValueOrDefault(column.Field));
					builder.AddAttribute(37, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => filters[column.Field] = (string)e.Value));
					builder.SetUpdatesAttributeName("value");
					builder.CloseElement();
					builder.CloseElement();
				}
				builder.CloseElement();
			}
			if (groupField == null)
				AddRows(builder, Rows());
			else
				foreach (var group in Rows().GroupBy(item => Text(item, groupField)).OrderBy(g => g.Key))
				{
					builder.OpenElement(38, "tr");
					builder.AddAttribute(39, "class", "k-grouping-row");
					builder.OpenElement(40, "td");
					builder.AddAttribute(41, "colspan", columns.Count);
					builder.AddContent(42, (columns.First(c => c.Field == groupField).Title ?? groupField) + ": " + group.Key);
					builder.CloseElement();
					builder.CloseElement();
					AddRows(builder, group);
				}
			builder.CloseElement();
			builder.CloseElement();
		}

		void AddRows(RenderTreeBuilder builder, IEnumerable<TItem> rows)
		{
			foreach (var item in rows)
			{
				builder.OpenElement(12, "tr");
				foreach (var column in columns)
				{
					builder.OpenElement(13, "td");
					builder.AddContent(14, Text(item, column.Field));
					builder.CloseElement();
				}
				builder.CloseElement();
			}
		}
	}

	public interface IColumnHost
	{
		void Add(GridColumn column);
	}

	public class GridColumn : ComponentBase
	{
		[CascadingParameter] public IColumnHost Grid { get; set; }
		[Parameter] public string Field { get; set; }
		[Parameter] public string Title { get; set; }
		[Parameter] public bool Groupable { get; set; } = true;

		protected override void OnInitialized() => Grid.Add(this);
	}
}
