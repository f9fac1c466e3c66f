// Stand-in for Telerik.Blazor's TelerikGrid and GridColumn, with the parameters the Report page sets: the grid renders
// its toolbar and a plain table of the bound fields of its Data, one column per GridColumn (headed by Title, else Field).
// Sorting, grouping, filtering, resizing and reordering are taken as parameters and not offered.
using System;
using System.Collections.Generic;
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

		void IColumnHost.Add(GridColumn column)
		{
			columns.Add(column);
			StateHasChanged();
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
			builder.OpenElement(7, "table");
			builder.AddAttribute(8, "style", Width == null ? null : "width:" + Width);
			builder.OpenElement(9, "tr");
			foreach (var column in columns)
			{
				builder.OpenElement(10, "th");
				builder.AddContent(11, column.Title ?? column.Field);
				builder.CloseElement();
			}
			builder.CloseElement();
			foreach (var item in Data ?? Array.Empty<TItem>())
			{
				builder.OpenElement(12, "tr");
				foreach (var column in columns)
				{
					builder.OpenElement(13, "td");
					builder.AddContent(14, Field.Value(item, column.Field)?.ToString());
					builder.CloseElement();
				}
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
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
		[Parameter] public bool Groupable { get; set; }

		protected override void OnInitialized() => Grid.Add(this);
	}
}
