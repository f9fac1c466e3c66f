/*
 * Saves new claims into claimCache and shows one claim on the detail page. saveClaim fills in a
 * missing id and policy type under saveLock, then puts the rebuilt claim at the head of
 * claimCache. ViewDetail writes the claim's fields into the content area of #claimDetail and only
 * then moves to that page. The small Invoke bodies return the current claims as an async value, or
 * bind f as a before-show or show handler of a page element.
 */
using System.Globalization;
using System.Linq;
using IntelliFactory.WebSharper.Html;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

public static partial class Claims
{
    /// <summary>
    /// Makes each save's id count and its write to claimCache happen as one step, so two saves
    /// cannot both take the same count.
    /// </summary>
    static readonly object saveLock = new object();

    /// <summary>
    /// Keeps a new claim in claimCache, newest first. A claim saved without an id gets the next
    /// number, and its policy type is taken from its policy.
    /// </summary>
    [IntelliFactory.WebSharper.Core.Attributes.Remote]
    public static void saveClaim(Claim c)
    {
        lock (saveLock)
        {
            // With 3 claims from getClaims, an empty id becomes "4". The invariant culture keeps
            // the digits plain.
            string id = c.id == "" ? (getClaims().Length + 1).ToString(CultureInfo.InvariantCulture) : c.id;
            // Takes the Type of the first policy whose Id matches policyId; with no match the type
            // is "".
            string type = c.policyType != "" ? c.policyType
                : Policies.getPolicies().Where(p => p.Id == c.policyId).Select(p => p.Type).FirstOrDefault() ?? "";
            // Builds a new Claim instead of changing c, then replaces the shared list.
            claimCache = FSharpList<Claim>.Cons(new Claim(id, c.policyId, type, c.description, c.location, c.status), claimCache);
        }
    }

    public static class ClaimController
    {
        /// <summary>Fills the detail page with the claim's fields and map link and goes there.</summary>
        [ReflectedDefinition]
        public static void ViewDetail(Claim c)
        {
            // Six text rows come first, then the map link row last. The invariant culture writes
            // coordinates with a '.' decimal point.
            var rows = new[] {
                    "Claim Id: " + c.id, "Policy: #" + c.policyId, "Type: " + c.policyType, "Description: " + c.description, "Status: " + c.status,
                    "Location: " + c.location.lat.ToString(CultureInfo.InvariantCulture) + ", " + c.location.lon.ToString(CultureInfo.InvariantCulture) }
                .Select(t => Default.Tags.NewTag("li", new[] { Default.Tags.Text(t) }))
                .Concat(new[] { Default.Tags.NewTag("li", MapUrl(c.location, c.id)) });
            Element list = IntelliFactory.WebSharper.Html.Operators.op_MinusLess(Default.Tags.NewTag("ul", new[] { Default.HTML5.Attr.Data("role", "listview"), Default.HTML5.Attr.Data("inset", "true") }), rows);
            // Replaces the page's content markup. Trigger("create") makes jQuery Mobile enhance
            // the inserted list.
            IntelliFactory.WebSharper.JQuery.JQuery.Of("#claimDetail").Children(":jqmData(role=content)").Html(Default.Tags.NewTag("div", new[] { list }).Html).Trigger("create");
            SiteCommon.Nav.transitionWith(SiteCommon.Nav.SlideRight, IntelliFactory.WebSharper.JQuery.JQuery.Of("#claimDetail"));
        }
    }

    internal partial class GetClaimsAsyncBody
    {
        public override FSharpAsync<FSharpList<Claim>> Invoke(Unit unitVar)
        {
            // getClaims runs when Invoke is called, not when the async is started.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(Claims.getClaims());
        }
    }

    internal partial class ShowBusyBinding
    {
        public override Unit Invoke(Element e)
        {
            SiteCommon.OnBeforeShow(f, e);
            // null is the Unit value.
            return null;
        }
    }

    internal partial class LoadClaimsBinding
    {
        public override Unit Invoke(Element e)
        {
            SiteCommon.OnShow(f, e);
            return null;
        }
    }
}
