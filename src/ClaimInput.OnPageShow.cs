using IntelliFactory.WebSharper.JQuery.Mobile;
using Microsoft.FSharp.Core;
using Element = IntelliFactory.WebSharper.Html.Element;

public static partial class ClaimInput
{
    /// <summary>The returned function binds f on the show event of the page it is given; handlers run in the
    /// order they were bound.</summary>
    [ReflectedDefinition]
    public static FSharpFunc<Element, Unit> OnPageShow(FSharpFunc<PageShowEvent, Unit> f)
    {
        return FSharpFunc<Element, Unit>.FromConverter(page =>
        {
            SiteCommon.OnShow(f, page);
            return null;
        });
    }
}
