// Stand-ins for two outside services the apps reach from the browser:
// - HTML5 geolocation (IntelliFactory.WebSharper.Html5), a device: it answers the position set in the environment
//   variable GEOLOCATION ("latitude,longitude"), on the thread pool like a device's callback; without the setting
//   it never answers, as a device without a fix; any other setting (e.g. "denied") is a refusal, answered to the
//   error callback.
// - Bing Maps (IntelliFactory.WebSharper.Bing), a renderer and a routing service: the map draws into its element
//   the waypoints of the directions it is asked to calculate, in order; modules load at once unless the host holds
//   them (Maps.HoldModules) until Maps.ReleaseModules().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.FSharp.Core;
using DomElement = IntelliFactory.WebSharper.Dom.Element;
using DomNode = IntelliFactory.WebSharper.Dom.Node;

namespace IntelliFactory.WebSharper.Html5
{
    public sealed class Window
    {
        public static Window Self { get; } = new Window();
        public Navigator Navigator { get; } = new Navigator();
    }

    public sealed class Navigator
    {
        public Geolocation Geolocation { get; } = new Geolocation();
    }

    public sealed class Geolocation
    {
        public void GetCurrentPosition(FSharpFunc<Position, Unit> success)
        {
            GetCurrentPosition(success, null);
        }

        public void GetCurrentPosition(FSharpFunc<Position, Unit> success, FSharpFunc<PositionError, Unit> error)
        {
            var setting = (Environment.GetEnvironmentVariable("GEOLOCATION") ?? "").Split(',');
            double lat, lon;
            if (setting.Length == 2
                && double.TryParse(setting[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                && double.TryParse(setting[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lon))
                ThreadPool.QueueUserWorkItem(_ => success.Invoke(new Position(new Coordinates(lat, lon))));
            else if (setting[0] != "" && error != null)
                ThreadPool.QueueUserWorkItem(_ => error.Invoke(new PositionError(1, "User denied Geolocation")));
        }
    }

    public sealed class PositionError
    {
        public PositionError(int code, string message) { Code = code; Message = message; }
        /// <summary>1 permission denied, 2 position unavailable, 3 timeout.</summary>
        public int Code { get; }
        public string Message { get; }
    }

    public sealed class Position
    {
        public Position(Coordinates coords) { Coords = coords; }
        public Coordinates Coords { get; }
    }

    public sealed class Coordinates
    {
        public Coordinates(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }
}

namespace IntelliFactory.WebSharper.Bing
{
    public enum MapTypeId { Auto, Road, Aerial, Birdseye }

    public class MapViewOptions { }

    public sealed class Location
    {
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
        public override string ToString()
        {
            return Latitude.ToString(CultureInfo.InvariantCulture) + "," + Longitude.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class Map
    {
        public Map(DomElement element, MapViewOptions options) { Element = element; Options = options; }
        public DomElement Element { get; }
        public MapViewOptions Options { get; }
        public MapTypeId MapType { get; private set; }
        public void SetMapType(MapTypeId type) { MapType = type; }
    }

    public sealed class LoadModuleArgs
    {
        public LoadModuleArgs(FSharpFunc<Unit, Unit> callback) { Callback = callback; }
        public FSharpFunc<Unit, Unit> Callback { get; }
    }

    public static class Maps
    {
        static readonly List<LoadModuleArgs> held = new List<LoadModuleArgs>();

        /// <summary>While true, LoadModule keeps the callbacks until ReleaseModules.</summary>
        public static bool HoldModules { get; set; }

        public static void LoadModule(string name, LoadModuleArgs args)
        {
            lock (held)
                if (HoldModules) { held.Add(args); return; }
            args.Callback.Invoke(null);
        }

        public static void ReleaseModules()
        {
            List<LoadModuleArgs> run;
            lock (held) { HoldModules = false; run = held.ToList(); held.Clear(); }
            foreach (var a in run) a.Callback.Invoke(null);
        }
    }
}

namespace IntelliFactory.WebSharper.Bing.Directions
{
    public sealed class WaypointOptions
    {
        public Location Location { get; set; }
    }

    public sealed class Waypoint
    {
        public Waypoint(WaypointOptions options) { Options = options; }
        public WaypointOptions Options { get; }
    }

    public class DirectionsManager
    {
        readonly List<Waypoint> waypoints = new List<Waypoint>();

        public DirectionsManager(Map map) { Map = map; Latest = this; }

        /// <summary>The manager created last.</summary>
        public static DirectionsManager Latest { get; private set; }

        public Map Map { get; }

        public IList<Waypoint> Waypoints { get { lock (waypoints) return waypoints.ToList(); } }

        public void ResetDirections() { lock (waypoints) waypoints.Clear(); }

        public void AddWaypoint(Waypoint wp) { lock (waypoints) waypoints.Add(wp); }

        /// <summary>Draws the route into the map's element: one item per waypoint, in order.</summary>
        public void CalculateDirections()
        {
            var items = Waypoints.Select(w => "<li>" + w.Options.Location + "</li>");
            JQuery.JQuery.Of(Map.Element).Html("<ol class=\"directions\">" + string.Concat(items) + "</ol>");
        }
    }
}
