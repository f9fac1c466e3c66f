// The start of the Report program: serves the order-history page (WebSite.Pages.Index, routed at "/") as an
// interactive server page. The address comes from --urls or the "urls" setting (appsettings.json: 127.0.0.1).
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using WebSite.Pages;

var builder = WebApplication.CreateBuilder(args);
// The framework's _framework/blazor.web.js, served from the build output in any environment.
builder.WebHost.UseStaticWebAssets();
// The report's text comes in as one message (report.readFile): room for an export of a few MB.
builder.Services.AddRazorComponents().AddInteractiveServerComponents().AddHubOptions(hub => hub.MaximumReceiveMessageSize = 16 * 1024 * 1024);
builder.Services.AddScoped<NavigationBar>();
builder.Services.AddScoped<PrimaryPage>();

var app = builder.Build();
app.UseStaticFiles(new StaticFileOptions
{
	FileProvider = new PhysicalFileProvider(Path.Combine(app.Environment.ContentRootPath, "node_modules/html2canvas/dist")),
	RequestPath = "/lib",
});
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();

/// <summary>The HTML document around the page, which runs interactively on the server.</summary>
public class App : ComponentBase
{
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.AddMarkupContent(0, "<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><base href=\"/\"><title>Order History Report</title></head>\n<body>");
		builder.OpenComponent<Index>(1);
		builder.AddComponentRenderMode(RenderMode.InteractiveServer);
		builder.CloseComponent();
		builder.AddMarkupContent(2, "<script src=\"lib/html2canvas.min.js\"></script><script src=\"report.js\"></script><script src=\"_framework/blazor.web.js\"></script>\n</body></html>");
	}
}
