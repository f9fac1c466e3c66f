// Stand-in for Telerik.Blazor's TelerikMenu, TelerikButton and TelerikDatePicker, with the parameters the Report page
// sets, rendering plain HTML: the menu as a list of links, a button, a date input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telerik.Blazor.Components
{
	public class TelerikMenu<TItem> : ComponentBase
	{
		[Parameter] public IEnumerable<TItem> Data { get; set; }
		[Parameter] public EventCallback<TItem> OnClick { get; set; }

		// The item's text and link come from its Text and Url fields, the menu's default field names.
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "ul");
			builder.AddAttribute(1, "class", "k-menu");
			foreach (var item in Data ?? Array.Empty<TItem>())
			{
				builder.OpenElement(2, "li");
				builder.OpenElement(3, "a");
				builder.AddAttribute(4, "href", Field.Value(item, "Url"));
				builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick.InvokeAsync(item)));
				builder.AddEventPreventDefaultAttribute(6, "onclick", true);
				builder.AddContent(7, Field.Value(item, "Text"));
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();
		}
	}

	public class TelerikButton : ComponentBase
	{
		[Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
		[Parameter] public bool Primary { get; set; }
		[Parameter] public RenderFragment ChildContent { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "button");
			builder.AddAttribute(1, "type", "button");
			builder.AddAttribute(2, "class", Primary ? "k-button k-primary" : "k-button");
			builder.AddAttribute(3, "onclick", OnClick);
			builder.AddContent(4, ChildContent);
			builder.CloseElement();
		}
	}

	public class TelerikDatePicker<TValue> : ComponentBase
	{
		[Parameter] public TValue Value { get; set; }
		[Parameter] public EventCallback<TValue> ValueChanged { get; set; }
		[Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "input");
			builder.AddAttribute(1, "type", "date");
			builder.AddAttribute(2, "value", Value is IFormattable date ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : Value?.ToString());
			builder.AddAttribute(3, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
				BindConverter.TryConvertTo(e.Value, null, out TValue value) ? ValueChanged.InvokeAsync(value) : Task.CompletedTask));
			builder.CloseElement();
		}
	}

	// Reads a bound field of a data item by its name, as the components' Field parameters name them.
	static class Field
	{
		public static object Value(object item, string name) => item?.GetType().GetProperty(name)?.GetValue(item);
	}
}
