// Example host of the Insurance app: mounts MIScript.Main() in the WebSharper stand-in's document, shows the first
// page, waits for its loader and prints the document.
using IntelliFactory.WebSharper;
using JQuery = IntelliFactory.WebSharper.JQuery.JQuery;

Browser.Mount(Website.MIScript.Main());
Browser.ShowFirstPage();
Browser.WaitFor(() => JQuery.Of("img[src=images/ajax-loader.gif]").Length == 0);
System.Console.WriteLine(Browser.Html);
