using IntelliFactory.WebSharper.Bing;
using IntelliFactory.WebSharper.Bing.Directions;

namespace Handlers
{
    /// <summary>
    /// The state behind BingView.State: the directions manager (made once the directions module has
    /// loaded, null before), the map and its view options.
    /// </summary>
    internal static class BingViewState
    {
        internal static DirectionsManager directionsManager = null;

        internal static Map map;

        internal static MapViewOptions mapOptions = new MapViewOptions();

        internal static MapViewOptions activeMapOptions;
    }
}
