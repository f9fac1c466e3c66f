using System.Collections.Generic;
using Microsoft.AspNetCore.Components;

namespace WebSite.Pages
{
	/// <summary>
	/// The menu of the app's pages, shown at the top of each page.
	/// </summary>
	public class NavigationBar
	{
		private readonly NavigationManager navigation;

		public NavigationBar(NavigationManager navigation)
		{
			this.navigation = navigation;
		}

		public List<MenuItem> MenuItems { get; } = new List<MenuItem>
		{
			new MenuItem { Text = "Order History Report", Url = "/" },
		};

		public void NavigateTo(MenuItem item)
		{
			navigation.NavigateTo(item.Url);
		}

		public class MenuItem
		{
			public string Text { get; set; }
			public string Url { get; set; }
		}
	}
}
