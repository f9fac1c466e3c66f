namespace Website
{
    public static partial class MIScript
    {
        /// <summary>True when the browser offers the HTML5 APIs the pages use (geolocation for new claims).</summary>
        public static bool SupportsHTML5()
        {
            return IntelliFactory.WebSharper.Html5.Window.Self.Navigator.Geolocation != null;
        }
    }
}
