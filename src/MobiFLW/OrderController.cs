using IntelliFactory.WebSharper.JQuery.Mobile;
using Microsoft.FSharp.Core;
using Website;
using JQuery = IntelliFactory.WebSharper.JQuery.JQuery;

/// <summary>
/// Handles the Route button of the orders page.
/// </summary>
[CompilationMapping(SourceConstructFlags.Module)]
public static class OrderController
{
    /// <summary>
    /// With at least one order ticked, goes to the route page, whose show handler starts the route;
    /// with none, tells the user and stays. The false result stops the link's own navigation.
    /// </summary>
    [ReflectedDefinition]
    public static bool validateAndRoute<T>(T target)
    {
        if (JQuery.Of("input[type=checkbox]").Filter(":checked").Length > 0)
        {
            Mobile.Instance.ChangePage(JQuery.Of("#route_page"));
        }
        else
        {
            SiteCommon.Popup("Please tick the orders to route");
        }
        return false;
    }
}
