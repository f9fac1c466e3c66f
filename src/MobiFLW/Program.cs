// Example host of MobiFLW: renders Pages.RootPage into the WebSharper stand-in's document (which mounts the
// RootControl and runs its after-render hook), shows the first page, waits for the orders and prints the document.
using IntelliFactory.WebSharper;
using JQuery = IntelliFactory.WebSharper.JQuery.JQuery;

Browser.Render(MobiFLW.Pages.RootPage);
Browser.ShowFirstPage();
Browser.WaitFor(() => JQuery.Of("#orders_ph").Length == 0);
System.Console.WriteLine(Browser.Html);
