using IntelliFactory.WebSharper;
using IntelliFactory.WebSharper.Bing;
using IntelliFactory.WebSharper.Bing.Directions;
using IntelliFactory.WebSharper.Dom;
using IntelliFactory.WebSharper.Html5;
using IntelliFactory.WebSharper.JQuery;
using IntelliFactory.WebSharper.JQuery.Mobile;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using Website;
using JQuery = IntelliFactory.WebSharper.JQuery.JQuery;


/// <summary>
/// This module supports the route generation page.
/// </summary>
/// <module_parent>Website</module_parent>
/// <module>RoutePage</module>
public static class RoutePage
{

  /// <summary>
  /// Retrieves the GPS coordinates of the device.
  /// </summary>
  /// <returns>The latitude and longitude</returns>
  /// <order>2</order>
  [ReflectedDefinition]
  public static FSharpAsync<Position> GetLoc()
  {
    return FSharpAsync.FromContinuations<Position>(new RoutePage.GeolocationStarter());
  }

  [ReflectedDefinition]
  public static FSharpList<API.RoutePoint> shortestPath(FSharpList<API.RoutePoint> points)
  {
    // The path solver takes plain name and coordinate tuples, so route points are converted in and
    // back out around it.
    return ListModule.Map(new RoutePage.TupleToRoutePoint(), Path.Calc.shortestPath(ListModule.ToArray(ListModule.Map(new RoutePage.RoutePointToTuple(), points))));
  }

  /// Also load the bing map early to avoid delays
  /// <order>1</order>
  [ReflectedDefinition]
  public static void StartRoute()
  {
    // Called before reading the checkboxes and location so the map and directions module load
    // while the slower lookups run.
    BingView.EnsureMap();

    // Each ticked checkbox carries its order id in the order_id attribute; unticked boxes are left
    // out.
    var orderIds = ArrayModule.Map(FSharpFunc<IntelliFactory.WebSharper.Dom.Element, string>.FromConverter(itm => itm.GetAttribute("order_id")), JQuery.Of("input[type=checkbox]").Filter(":checked").ToArray());

    var source = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new RoutePage.CoordinatesWorkflow(orderIds));
    // Started without a cancellation token, so the workflow cannot be stopped once the page is
    // shown. A failure (location refused) is caught so that it ends the workflow, not the program.
    FSharpAsync.Start(FSharpAsync.Ignore(FSharpAsync.Catch(source)), null);
  }

  // Set up the page for use by attaching events
  [ReflectedDefinition]
  public static void Attach()
  {
    // Route work restarts on every show of the route page, picking up whatever boxes are ticked at
    // that moment.
    IntelliFactory.WebSharper.JQuery.Mobile.Page.Show.On(JQuery.Of("#route_page"), new RoutePage.PageShowHandler());
  }

  [Serializable]
  internal class PositionCallback : FSharpFunc<Position, Unit>
  {
    public FSharpFunc<Position, Unit> onOk;
    internal PositionCallback(FSharpFunc<Position, Unit> onOk)
    {
      this.onOk = onOk;
    }

    public override Unit Invoke(Position pos)
    {
      //  Close the pop-up window that we opened earlier.
      IntelliFactory.WebSharper.JQuery.Mobile.Popup.Close(JQuery.Of("#message_popup"));
      // Run the continuation function
      return onOk.Invoke(pos);
    }
  }

  [Serializable]
  internal class PositionErrorCallback : FSharpFunc<PositionError, Unit>
  {
    public FSharpFunc<Exception, Unit> onError;
    internal PositionErrorCallback(FSharpFunc<Exception, Unit> onError)
    {
      this.onError = onError;
    }

    public override Unit Invoke(PositionError err)
    {
      IntelliFactory.WebSharper.JQuery.Mobile.Popup.Close(JQuery.Of("#message_popup"));
      return onError.Invoke(new Exception(err.Message));
    }
  }

  [Serializable]
  internal class GeolocationStarter : FSharpFunc<Tuple<FSharpFunc<Position, Unit>, FSharpFunc<Exception, Unit>, FSharpFunc<OperationCanceledException, Unit>>, Unit>
  {
    internal GeolocationStarter() { }

    public override Unit Invoke(Tuple<FSharpFunc<Position, Unit>, FSharpFunc<Exception, Unit>, FSharpFunc<OperationCanceledException, Unit>> tupledArg)
    {
      FSharpFunc<Position, Unit> onOk = tupledArg.Item1;
      SiteCommon.Popup("Getting location...");
      // If location is refused, the error callback closes the popup opened above and ends the
      // async through its error continuation.
      IntelliFactory.WebSharper.Html5.Window.Self.Navigator.Geolocation.GetCurrentPosition(new RoutePage.PositionCallback(onOk), new RoutePage.PositionErrorCallback(tupledArg.Item2));

      // The continuation is resumed later from PositionCallback or PositionErrorCallback, not here;
      // returning ends only the start-up step.
      return null;
    }
  }

  [Serializable]
  internal class TupleToRoutePoint : FSharpFunc<Tuple<string, Tuple<double, double>>, API.RoutePoint>
  {
    internal TupleToRoutePoint() { }

    public override API.RoutePoint Invoke(Tuple<string, Tuple<double, double>> tupledArg)
    {
      string addr = tupledArg.Item1;
      Tuple<double, double> tpl = tupledArg.Item2;

      return (new API.RoutePoint(addr, tpl.Item1, tpl.Item2));
    }
  }

  [Serializable]
  internal class RoutePointToTuple : FSharpFunc<API.RoutePoint, Tuple<string, Tuple<double, double>>>
  {
    internal RoutePointToTuple() { }

    public override Tuple<string, Tuple<double, double>> Invoke(API.RoutePoint p)
    {
      return (new Tuple<string, Tuple<double, double>>(p.addrValue, new Tuple<double, double>(p.latValue, p.lonValue)));
    }
  }

  [Serializable]
  internal class CoordinatesWorkflow : FSharpFunc<Unit, FSharpAsync<Unit>>
  {
    public string[] orderIds;
    internal CoordinatesWorkflow(string[] orderIds)
    {
      this.orderIds = orderIds;
    }

    public override FSharpAsync<Unit> Invoke(Unit variable)
    {
      // Location and coordinates are fetched as one combined async; the route is drawn only after
      // both results arrive.
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(SiteCommon.op_LessBarBarGreater(GetLoc(), API.getCoordinates(orderIds)), new RoutePage.ShowShortestRoute());
    }
  }

  [Serializable]
  internal class ShowShortestRoute : FSharpFunc<Tuple<Position, FSharpList<API.RoutePoint>>, FSharpAsync<Unit>>
  {
    internal ShowShortestRoute() { }

    public override FSharpAsync<Unit> Invoke(Tuple<Position, FSharpList<API.RoutePoint>> _arg1)
    {
      var points = _arg1.Item2;

      var pos = _arg1.Item1;

      var pt0 = new API.RoutePoint("Start", pos.Coords.Latitude, pos.Coords.Longitude);

      // The driver's position is consed on as the first element so the route starts there; an
      // empty order list still yields a one-stop route.
      BingView.ShowRoute(RoutePage.shortestPath(FSharpList<API.RoutePoint>.Cons(pt0, points)));

      return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
    }
  }

  [Serializable]
  internal class PageShowHandler : FSharpFunc<PageShowEvent, Unit>
  {
    internal PageShowHandler() { }

    public override Unit Invoke(PageShowEvent ev)
    {
      RoutePage.StartRoute();

      return null;
    }
  }
}

/// <summary>
/// This module manages the Bing Map display
/// </summary>
/// <module_parent>Website</module_parent>
/// <module>BingView</module>
public static class BingView
{

  /// <summary>
  /// The Bing map object
  /// </summary>
  /// <category>State</category>
  [ReflectedDefinition]
  internal static class State
  {
    internal static DirectionsManager dirMgr
    {
      get { return Handlers.BingViewState.directionsManager; }
      set { Handlers.BingViewState.directionsManager = value; }
    }

    internal static IntelliFactory.WebSharper.Bing.Map map
    {
      get { return Handlers.BingViewState.map; }
      set { Handlers.BingViewState.map = value; }
    }
  }

  [ReflectedDefinition]
  internal static MapViewOptions MapOptions
  {
    get { return Handlers.BingViewState.mapOptions; }
  }

  internal static MapViewOptions ActiveMapOptions
  {
    get { return Handlers.BingViewState.activeMapOptions; }
    set { Handlers.BingViewState.activeMapOptions = value; }
  }

  // Make sure that the map has been created on the current page with some defaults
  // After we have checked that the map exists then we will load up the required
  // module using a callback for the remaining initialisation
  [ReflectedDefinition]
  public static void EnsureMap()
  {
    JQuery routeMap = JQuery.Of("#route_map");
    // The map is built only once; later page shows find the existing element and keep the same map
    // and directions manager.
    if (routeMap.Length == 0)
    {
      JQuery placeholder = JQuery.Of("#route_ph");

      var mapDiv = IntelliFactory.WebSharper.Html.Default.Tags.NewTag<IntelliFactory.WebSharper.Html.IPagelet>("div", new IntelliFactory.WebSharper.Html.IPagelet[] { IntelliFactory.WebSharper.Html.Default.Id("route_map") });

      // The placeholder is swapped for the new div before the map is bound to it, so the map
      // renders where the placeholder stood.
      placeholder.ReplaceWith(mapDiv.Body);

      State.map = new IntelliFactory.WebSharper.Bing.Map(mapDiv.Body, MapOptions);

      State.map.SetMapType(MapTypeId.Road);
      // Directions need this extra module; the manager is created in its load callback because the
      // map must already exist.
      Maps.LoadModule("Microsoft.Maps.Directions", new LoadModuleArgs(new BingView.DirectionsManagerFactory()));
    }
  }

  // Given a list of points this draws who we should visit
  [ReflectedDefinition]
  public static void ShowRoute(FSharpList<API.RoutePoint> points)
  {
    // The directions manager is created asynchronously once the Bing directions module loads, so a
    // page shown before then gets a message instead of a route.
    if (!LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<DirectionsManager>(State.dirMgr, null))
    {
      // Clearing first stops waypoints from an earlier page show from piling up on the new route.
      State.dirMgr.ResetDirections();
      ListModule.Iterate(new BingView.WaypointAdder(), ListModule.Map(new BingView.RoutePointToWaypoint(), points));

      State.dirMgr.CalculateDirections();
    }

    else
    {
      SiteCommon.Popup("Map not yet ready");
    }
  }

  [Serializable]
  internal class DirectionsManagerFactory : FSharpFunc<Unit, Unit>
  {
    internal DirectionsManagerFactory() { }

    public override Unit Invoke(Unit variable)
    {
      BingView.State.dirMgr = new DirectionsManager(BingView.State.map);

      return null;
    }
  }

  [Serializable]
  internal class WaypointAdder : FSharpFunc<Waypoint, Unit>
  {
    internal WaypointAdder() { }

    public override Unit Invoke(Waypoint wp)
    {
      BingView.State.dirMgr.AddWaypoint(wp);

      return null;
    }
  }

  [Serializable]
  internal class RoutePointToWaypoint : FSharpFunc<API.RoutePoint, Waypoint>
  {
    internal RoutePointToWaypoint() { }

    public override Waypoint Invoke(API.RoutePoint p)
    {
      var options = new WaypointOptions();
      options.Location = new IntelliFactory.WebSharper.Bing.Location(p.latValue, p.lonValue);

      return new Waypoint(options);
    }
  }
}
