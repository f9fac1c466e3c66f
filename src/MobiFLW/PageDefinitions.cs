using IntelliFactory.WebSharper.Sitelets;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace MobiFLW
{
    /// <summary>
    /// The values behind Pages.viewportTag and Pages.RootPage.
    /// </summary>
    internal static class PageDefinitions
    {
        /// <summary>
        /// Fits the page to the phone's screen width, as jQuery Mobile expects.
        /// </summary>
        internal static readonly IntelliFactory.Html.Html.Element<Unit> viewportTag =
            IntelliFactory.Html.Html.NewElement<IntelliFactory.Html.Html.Attribute<Unit>, Unit>("meta", ListModule.OfArray(new[]
            {
                new IntelliFactory.Html.Html.Attribute<Unit>("name", "viewport"),
                new IntelliFactory.Html.Html.Attribute<Unit>("content", "width=device-width, initial-scale=1")
            }));

        internal static readonly Content<Action> rootPage = Content<Action>.PageContent(new Pages.RootPageBuilder());
    }
}
