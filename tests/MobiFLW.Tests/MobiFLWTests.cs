using System;
using System.Linq;
using IntelliFactory.WebSharper;
using IntelliFactory.WebSharper.Bing;
using IntelliFactory.WebSharper.JQuery.Mobile;
using MobiFLW;
using Xunit;
using JQuery = IntelliFactory.WebSharper.JQuery.JQuery;

// The app runs in-process: each test loads it anew as the example start does (Pages.RootPage rendered into a fresh
// stand-in document, first page shown); its workflows run on the thread pool, so results are awaited with a
// bounded poll. The driver stands near order 1004.
public class MobiFLWTests
{
    /// <summary>
    /// The location is set before rendering, so the route starts from it. `directionsManager` is
    /// cleared so a map state from an earlier test is not reused. The final wait ends when the
    /// orders placeholder `#orders_ph` is gone.
    /// </summary>
    public MobiFLWTests()
    {
        Environment.SetEnvironmentVariable("GEOLOCATION", "42.3,-83.25");
        Browser.Reset();
        Handlers.BingViewState.directionsManager = null;
        Browser.Render(Pages.RootPage);
        Browser.ShowFirstPage();
        Wait(() => JQuery.Of("#orders_ph").Length == 0);
    }

    static string Active => Mobile.Instance.ActivePage.Attr("id");
    static string[] Texts(string selector) => JQuery.Of(selector).ToArray().Select(e => e.TextContent).ToArray();
    static void Wait(Func<bool> condition) => Assert.True(Browser.WaitFor(condition));
    /// <summary>
    /// Orders are found by their `order_id` attribute, for example `input[order_id=1002]`.
    /// </summary>
    static void Tick(string orderId) => Browser.Tick("input[order_id=" + orderId + "]");
    /// <summary>
    /// Gives null when the popup is absent or inactive, and its text otherwise.
    /// </summary>
    static string Popup => JQuery.Of("#message_popup.ui-popup-active").Length == 1 ? Texts("#message_popup")[0] : null;

    [Fact]
    public void OrdersPageListsTheUnfilledOrdersOf48126()
    {
        Assert.Equal("orders_page", Active);
        // Only orders 1001, 1002 and 1004 are listed; no other order appears.
        Assert.Equal(new[] { "1001", "1002", "1004" }, JQuery.Of("#orders_page input[type=checkbox]").ToArray().Select(e => e.GetAttribute("order_id")));
        Assert.Equal(new[] { "13615 Michigan Ave, Dearborn", "Red roses12", "Baby's breath3", "5000 Schaefer Rd, Dearborn", "Yellow tulips10",
            "22000 Michigan Ave, Dearborn", "Sunflowers5", "Daisies8" }, Texts("#orders_page li"));
        // The "background:" prefix is cut off. Each order's address row and flower rows share one
        // colour, and orders alternate: blue, peach, blue.
        Assert.Equal(new[] { "#B5DAFF", "#B5DAFF", "#B5DAFF", "#FFDAB4", "#FFDAB4", "#B5DAFF", "#B5DAFF", "#B5DAFF" },
            JQuery.Of("#orders_page li").ToArray().Select(e => e.GetAttribute("style").Substring("background:".Length)));
    }

    [Fact]
    public void RouteNeedsTickedOrdersThenDrawsTheShortestPathFromTheDriver()
    {
        // With nothing ticked, the app stays on the orders page and shows the popup.
        Browser.Click("#routes_button");
        Assert.Equal("orders_page", Active);
        Assert.Equal("Please tick the orders to route", Popup);

        Tick("1002");
        Tick("1004");
        Browser.Click("#routes_button");
        Assert.Equal("route_page", Active);
        Wait(() => JQuery.Of("#route_map li").Length == 3);
        // Two ticked orders plus the driver's start make three points, the driver's own location
        // coming first.
        Assert.Equal(new[] { "42.3,-83.25", "42.3056,-83.2468", "42.3318,-83.1549" }, Texts("#route_map li"));
        Assert.Null(Popup);
    }

    [Fact]
    public void RefusedLocationClosesTheGettingLocationPopup()
    {
        // "denied" makes the location lookup fail. The popup is expected to appear, then close,
        // with no route drawn.
        Environment.SetEnvironmentVariable("GEOLOCATION", "denied");
        Tick("1001");
        Browser.Click("#routes_button");
        Assert.Equal("route_page", Active);
        Wait(() => JQuery.Of("#message_popup").Length == 1);
        Wait(() => Popup == null);
        Assert.Equal(0, JQuery.Of("#route_map li").Length);
    }

    [Fact]
    public void RouteBeforeTheDirectionsModuleLoadsSaysMapNotYetReady()
    {
        // Holds back loading of the map modules. The `finally` releases them even if the wait
        // fails, so later tests are not blocked.
        Maps.HoldModules = true;
        try
        {
            Tick("1001");
            Browser.Click("#routes_button");
            Wait(() => Popup == "Map not yet ready");
        }
        finally { Maps.ReleaseModules(); }
        Assert.Equal(0, JQuery.Of("#route_map li").Length);
    }

    [Fact]
    public void ShortestPathVisitsTheNearestUnvisitedPlaceInTurn()
    {
        // Places all stand on longitude 0, so distance between them depends only on the latitude
        // difference.
        Func<string, double, Tuple<string, Tuple<double, double>>> at = (name, lat) => Tuple.Create(name, Tuple.Create(lat, 0.0));
        // Starting from A (0), the nearest unvisited place is C (1), then B (3, two away, against
        // nine for D), then D (10). The first place stays the start.
        Assert.Equal(new[] { "A", "C", "B", "D" }, Path.Calc.shortestPath(new[] { at("A", 0), at("B", 3), at("C", 1), at("D", 10) }).Select(p => p.Item1));
        // one place alone is a one-stop route
        Assert.Equal(new[] { "Start" }, Path.Calc.shortestPath(new[] { at("Start", 5) }).Select(p => p.Item1));
        // Points one degree apart along a meridian give 111.19, about one degree's length in
        // kilometres. It is compared to two decimal places.
        Assert.Equal(111.19, Path.Calc.calcDist(0, 0, 1, 0), 2);
    }
}
