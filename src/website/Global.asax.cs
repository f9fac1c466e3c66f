/*
 * Runs once at start-up: registers the global MVC filters, then the routes.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace website
{
    /// <summary>The website app's start: the bookstore's global filters and route table.</summary>
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            Website.FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            // Requests for .axd handlers bypass MVC routing.
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            // /Books/Details/3 goes to BooksController.Details with id 3, and / goes to
            // Home/Index.
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional });
        }
    }
}
