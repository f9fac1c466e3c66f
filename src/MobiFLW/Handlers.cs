using IntelliFactory.WebSharper.Bing;
using IntelliFactory.WebSharper.Bing.Directions;

namespace Handlers
{
    /// <summary>
    /// The state behind BingView.State: the directions manager (made once the directions module has
    /// loaded, null before), the map and its view options.
    /// </summary>
    internal static class ap
    {
        internal static DirectionsManager cg = null;

        internal static Map cf;

        internal static MapViewOptions ch = new MapViewOptions();

        internal static MapViewOptions ci;
    }
}
