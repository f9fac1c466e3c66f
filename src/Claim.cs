/*
 * Serves claim data over remote calls and builds the claims list page and claim detail page for a
 * jQuery Mobile style client. getClaims returns whatever is in the shared claimCache followed by
 * three fixed sample rows, each turned into a Claim by ClaimFromTuple. ClaimsPage builds the page
 * with id "claims" and runs two binders on it, one wrapping a busy handler and one wrapping a
 * handler that starts LoadClaims. LoadClaims binds getClaimsAsync to RenderClaims, which empties
 * the page's content div and fills it with the listview that ClaimItems yields, one clickable item
 * per claim. Location and Claim are immutable record types with field-by-field equality, ordering
 * and hashing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IntelliFactory.WebSharper.Html;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using ClaimRow = System.Tuple<string, string, string, string, double, double, string>;

public static partial class Claims
{
    /// <summary>
    /// Static backing list for claimCache, so every caller of the class shares it. It starts empty,
    /// and getClaims places its contents ahead of the sample rows.
    /// </summary>
    static FSharpList<Claim> claimCacheValue = FSharpList<Claim>.Empty;

    /// <summary>
    /// Reads and writes go straight to claimCacheValue. Whatever list is assigned here appears at
    /// the front of every later getClaims result.
    /// </summary>
    public static FSharpList<Claim> claimCache
    {
        get { return claimCacheValue; }
        set { claimCacheValue = value; }
    }

    /// <summary>
    /// The WebSharper Remote attribute exposes this method so client code can call it as a server
    /// call.
    /// </summary>
    [IntelliFactory.WebSharper.Core.Attributes.Remote]
    public static FSharpList<Claim> getClaims()
    {
        // The result is claimCache's claims in their order, then claims "1", "2" and "3". With an
        // empty cache the caller gets exactly three claims. The sample rows are rebuilt on every
        // call. Each tuple must keep the order id, policy id, policy type, description, latitude,
        // longitude, status, because ClaimFromTuple reads them by position.
        return Microsoft.FSharp.Core.Operators.op_Append(claimCache, ListModule.Map<ClaimRow, Claim>(new ClaimFromTuple(),
            FSharpList<ClaimRow>.Cons(new ClaimRow("1", "1111", "Automotive", "Windshield cracked", 42.313735, -83.214827, "open"),
            FSharpList<ClaimRow>.Cons(new ClaimRow("2", "2222", "Home", "Wind / storm damage", 42.388726, -83.17028, "closed"),
            FSharpList<ClaimRow>.Cons(new ClaimRow("3", "3333", "Flood", "Basement flooded", 42.388726, -83.17028, "closed"),
            FSharpList<ClaimRow>.Empty)))));
    }

    /// <summary>
    /// Remote async form of the claim fetch. Delay wraps a fresh GetClaimsAsyncBody, so no work
    /// happens until the async is started or bound, as LoadClaimsBody does.
    /// </summary>
    [IntelliFactory.WebSharper.Core.Attributes.Remote]
    public static FSharpAsync<FSharpList<Claim>> getClaimsAsync()
    {
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpList<Claim>>(new GetClaimsAsyncBody());
    }

    /// <summary>
    /// ReflectedDefinition keeps the body as an F# quotation for WebSharper's client translation.
    /// CompilationArgumentCounts {1, 1} records that the F# form takes two curried arguments, a
    /// location and an id.
    /// </summary>
    [ReflectedDefinition]
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static FSharpList<IPagelet> MapUrl(Location loc, string id)
    {
        // A location counts as absent only when both coordinates are exactly 0.0, so (0.0, 5.0)
        // still gets a link. Each coordinate uses default double.ToString formatting. Example: lat
        // 42.5, lon -83.1 and id "7" give a query ending in "point.42.5_-83.1_Claim%207".
        string url = loc.lat != 0.0 || loc.lon != 0.0 ? "http://bing.com/maps/default.aspx?sp=point." + loc.lat.ToString() + "_" + loc.lon.ToString() + "_Claim%20" + id : "";
        // An empty url means no coordinates. The method then returns a single empty text node, so
        // callers always receive a one-element list either way.
        if (string.Equals(url, ""))
            return FSharpList<IPagelet>.Cons(Default.Tags.Text(""), FSharpList<IPagelet>.Empty);
        // Otherwise it returns one anchor labelled "Map" that points at the built url, and target
        // "_blank" opens it in a new window or tab.
        return FSharpList<IPagelet>.Cons(IntelliFactory.WebSharper.Html.Operators.op_MinusLess<IPagelet>(
            Default.Tags.NewTag<IPagelet>("a", FSharpList<IPagelet>.Cons(Default.HRef(url), FSharpList<IPagelet>.Cons(Default.Attr.Target("_blank"), FSharpList<IPagelet>.Empty))),
            FSharpList<IPagelet>.Cons(Default.Tags.Text("Map"), FSharpList<IPagelet>.Empty)),
            FSharpList<IPagelet>.Empty);
    }

    /// <summary>
    /// Builds the shell of the detail page with id "claimDetail". Its header holds the home button,
    /// the heading and a Back button, and below it sits an empty content div.
    /// </summary>
    [ReflectedDefinition]
    public static Element ClaimsDetailPage()
    {
        // data-role "header" and data-theme "b" are jQuery Mobile attributes that mark and style
        // the top bar.
        Element detailHeader = Default.Tags.NewTag<IPagelet>("div", FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("role", "header"), FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("theme", "b"), FSharpList<IPagelet>.Empty)));
        Element homeButton = SiteCommon.homeButton();
        Element mainHeading = Default.Tags.NewTag<IPagelet>("h1", FSharpList<IPagelet>.Cons(Default.Tags.Text("Claim Detail"), FSharpList<IPagelet>.Empty));
        Element header;
        // The Back anchor has href "#" plus data-role button, icon back and inline, so jQuery
        // Mobile renders it as a small inline button with a back icon.
        Element backbutton = IntelliFactory.WebSharper.Html.Operators.op_MinusLess<IPagelet>(
            Default.Tags.NewTag<IPagelet>("a", FSharpList<IPagelet>.Cons(Default.HRef("#"), FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("role", "button"), FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("icon", "back"), FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("inline", "true"), FSharpList<IPagelet>.Empty))))),
            FSharpList<IPagelet>.Cons(Default.Tags.Text("Back"), FSharpList<IPagelet>.Empty));
        // OnClick returns a binder function. Invoking it on backbutton attaches BackButtonClick to
        // the element before the element is placed in the header.
        FSharpFunc<Element, Unit> events = EventsPervasives.OnClick<Element>(new BackButtonClick());
        events.Invoke(backbutton);
        // Header children, in order: home button, heading, back button.
        header = IntelliFactory.WebSharper.Html.Operators.op_MinusLess<Element>(detailHeader, FSharpList<Element>.Cons(homeButton, FSharpList<Element>.Cons(mainHeading, FSharpList<Element>.Cons(backbutton, FSharpList<Element>.Empty))));
        // The backbutton variable is reused for the empty content div. The Back element already
        // sits inside header, so reassigning the variable leaves it there.
        backbutton = IntelliFactory.WebSharper.Html.Operators.op_MinusLess<IPagelet>(Default.Tags.NewTag<IPagelet>("div", FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("role", "content"), FSharpList<IPagelet>.Empty)), FSharpList<IPagelet>.Empty);
        // The page div holds the header and then the empty content div, in that order.
        return IntelliFactory.WebSharper.Html.Operators.op_MinusLess<Element>(
            Default.Tags.NewTag<IPagelet>("div", FSharpList<IPagelet>.Cons(Default.Id("claimDetail"), FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("role", "page"), FSharpList<IPagelet>.Empty))),
            FSharpList<Element>.Cons(header, FSharpList<Element>.Cons(backbutton, FSharpList<Element>.Empty)));
    }

    /// <summary>
    /// Returns a delayed async, so each start fetches and renders again from scratch.
    /// LoadClaimsOnPageShow builds one and starts it, and LoadClaimsBody does the fetch-then-render
    /// sequence.
    /// </summary>
    [ReflectedDefinition]
    public static FSharpAsync<Unit> LoadClaims()
    {
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new LoadClaimsBody());
    }

    /// <summary>
    /// Builds the claims list page: a header with a New button, an empty content div that
    /// RenderClaims later fills, and the shared footer marked for the Claims page.
    /// </summary>
    [ReflectedDefinition]
    public static Element ClaimsPage()
    {
        Element claimHeader = Default.Tags.NewTag<IPagelet>("div", FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("role", "header"), FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("theme", "b"), FSharpList<IPagelet>.Empty)));
        Element homeButton = SiteCommon.homeButton();
        Element mainHeading = Default.Tags.NewTag<IPagelet>("h1", FSharpList<IPagelet>.Cons(Default.Tags.Text("Claims"), FSharpList<IPagelet>.Empty));
        Element header;
        // The New anchor has no href. It works only through the click handler attached next.
        Element newClaimButton = IntelliFactory.WebSharper.Html.Operators.op_MinusLess<IPagelet>(
            Default.Tags.NewTag<IPagelet>("a", FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("role", "button"), FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("icon", "plus"), FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("inline", "true"), FSharpList<IPagelet>.Empty)))),
            FSharpList<IPagelet>.Cons(Default.Tags.Text("New"), FSharpList<IPagelet>.Empty));
        // Clicking New runs NewClaimButtonClick, which slides right to the element with id
        // "newClaim".
        FSharpFunc<Element, Unit> events = EventsPervasives.OnClick<Element>(new NewClaimButtonClick());
        events.Invoke(newClaimButton);
        header = IntelliFactory.WebSharper.Html.Operators.op_MinusLess<Element>(claimHeader, FSharpList<Element>.Cons(homeButton, FSharpList<Element>.Cons(mainHeading, FSharpList<Element>.Cons(newClaimButton, FSharpList<Element>.Empty))));
        // newClaimButton is reused to hold the content div. The New button already sits inside
        // header. RenderClaims finds this div by its data-role "content" attribute and replaces
        // its contents with the claim list.
        newClaimButton = Default.Tags.NewTag<IPagelet>("div", FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("role", "content"), FSharpList<IPagelet>.Empty));
        Element claimsPage;
        // The id "claims" must stay as it is: BackButtonClick, ShowBusyOnPageShow and RenderClaims
        // all locate this page with the selector "#claims".
        Element claims = IntelliFactory.WebSharper.Html.Operators.op_MinusLess<Element>(
            Default.Tags.NewTag<IPagelet>("div", FSharpList<IPagelet>.Cons(Default.Id("claims"), FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("role", "page"), FSharpList<IPagelet>.Empty))),
            FSharpList<Element>.Cons(header, FSharpList<Element>.Cons(newClaimButton, FSharpList<Element>.Cons(SiteCommon.footer(SiteCommon.MainPages.Claims), FSharpList<Element>.Empty))));
        // p1 is handed to ShowBusyBinding, and that binder is invoked on the page element before
        // the loading handler is set up.
        FSharpFunc<IntelliFactory.WebSharper.JQuery.Mobile.PageShowEvent, Unit> p1 = new ShowBusyOnPageShow();
        FSharpFunc<Element, Unit> events_1 = new ShowBusyBinding(p1);
        events_1.Invoke(claims);
        // claimsPage and claims refer to the same element, so the second binder is applied to the
        // page that was already bound.
        claimsPage = claims;
        // LoadClaimsOnPageShow starts a new LoadClaims every time it runs, so each run fetches and
        // redraws the list again. LoadClaimsBinding wraps it and is invoked on the same page.
        FSharpFunc<IntelliFactory.WebSharper.JQuery.Mobile.PageShowEvent, Unit> p2 = new LoadClaimsOnPageShow();
        FSharpFunc<Element, Unit> events2 = new LoadClaimsBinding(p2);
        events2.Invoke(claimsPage);
        return claimsPage;
    }

    /// <summary>
    /// Lazy iterator that yields one li per claim, in list order. Nothing is built until the result
    /// is enumerated, which RenderClaims does with ToList. An empty claim list yields no items, so
    /// the listview ends up empty.
    /// </summary>
    private static IEnumerable<Element> ClaimItems(FSharpList<Claim> claims)
    {
        foreach (Claim p in claims)
        {
            // The li is created empty. The anchor is appended to it only at the yield.
            Element item = Default.Tags.NewTag<IPagelet>("li", FSharpList<IPagelet>.Empty);
            // The anchor has no href and holds two divs: "Claim Id: " plus the id, then a smaller
            // line "Policy: #", the policy id and the bracketed type. Example: policy "1111" of
            // type "Automotive" shows "Policy: #1111   [Automotive]".
            Element anchor = IntelliFactory.WebSharper.Html.Operators.op_MinusLess<Element>(
                Default.Tags.NewTag<IPagelet>("a", FSharpList<IPagelet>.Empty),
                FSharpList<Element>.Cons(
                    Default.Tags.NewTag<IPagelet>("div", FSharpList<IPagelet>.Cons(Default.Tags.Text("Claim Id: "), FSharpList<IPagelet>.Cons(Default.Tags.Text(p.id), FSharpList<IPagelet>.Empty))),
                    FSharpList<Element>.Cons(
                        IntelliFactory.WebSharper.Html.Operators.op_MinusLess<IPagelet>(
                            Default.Tags.NewTag<IPagelet>("div", FSharpList<IPagelet>.Cons(Default.Attr.Style("font-size:smaller"), FSharpList<IPagelet>.Empty)),
                            FSharpList<IPagelet>.Cons(Default.Tags.Text("Policy: #"), FSharpList<IPagelet>.Cons(Default.Tags.Text(p.policyId), FSharpList<IPagelet>.Cons(Default.Tags.Text("   ["), FSharpList<IPagelet>.Cons(Default.Tags.Text(p.policyType), FSharpList<IPagelet>.Cons(Default.Tags.Text("]"), FSharpList<IPagelet>.Empty)))))),
                        FSharpList<Element>.Empty)));
            // A new ClaimItemClick captures this iteration's claim, so each item opens its own
            // claim rather than the last one enumerated.
            FSharpFunc<Element, Unit> clickEvent = EventsPervasives.OnClick<Element>(new ClaimItemClick(p));
            clickEvent.Invoke(anchor);
            yield return IntelliFactory.WebSharper.Html.Operators.op_MinusLess<Element>(item, FSharpList<Element>.Cons(anchor, FSharpList<Element>.Empty));
        }
    }

    /// <summary>
    /// Immutable latitude/longitude pair with structural equality, ordering and hashing in the
    /// style of an F# record.
    /// </summary>
    [System.Serializable]
    public sealed class Location : IEquatable<Location>, System.Collections.IStructuralEquatable, IComparable<Location>, IComparable, System.Collections.IStructuralComparable
    {
        /// <summary>
        /// lat and lon are internal so code in this class, such as MapUrl, can read them directly.
        /// Outside code sees only the read-only Lat and Lon properties.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal double lat;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal double lon;
        /// <summary>
        /// CompilationMapping indexes 0 and 1 mark Lat and Lon as the first and second record
        /// fields, which matches the constructor's argument order.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
        public double Lat { get { return this.lat; } }
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
        public double Lon { get { return this.lon; } }
        public Location(double lat, double lon)
        {
            this.lat = lat;
            this.lon = lon;
        }
        /// <summary>
        /// Orders by lat first, then by lon, and the first nonzero result decides. Example: (1, 5)
        /// against (2, 0) returns -1 from lat alone and lon is never read. A non-null Location
        /// against null returns 1.
        /// </summary>
        public int CompareTo(Location obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int num1;
                    System.Collections.IComparer genericComparer1 = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
                    double num2 = this.lat;
                    double num3 = obj.lat;
                    int num4;
                    // The <, > and == tests settle every pair of ordinary numbers. Only when a NaN
                    // is involved do all three fail, and the F# generic comparer then decides.
                    if (num2 < num3)
                        num4 = -1;
                    else if (num2 > num3)
                        num4 = 1;
                    else if (num2 == num3)
                        num4 = 0;
                    else
                        num4 = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(genericComparer1, num2, num3);
                    // num1 and num5 both hold the latitude result. Any nonzero value is returned
                    // at once, so the result is -1, 0 or 1 in the ordinary case.
                    int num5 = num1 = num4;
                    if (num5 < 0)
                        return num1;
                    else if (num5 > 0)
                        return num1;
                    else
                    {
                        // Latitudes are equal here, so longitude decides with the same three-way
                        // pattern and its result is returned directly.
                        genericComparer1 = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
                        num2 = this.lon;
                        num3 = obj.lon;
                        if (num2 < num3)
                            return -1;
                        else if (num2 > num3)
                            return 1;
                        else if (num2 == num3)
                            return 0;
                        else
                            return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(genericComparer1, num2, num3);
                    }
                }
                else
                    return 1;
            }
            else if (obj != null)
                return -1;
            return 0;
        }
        /// <summary>
        /// The non-generic overload casts and delegates. Passing an object that is not a Location
        /// throws InvalidCastException, and null casts to null, which compares as 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((Location)obj);
        }
        /// <summary>
        /// Same lat-then-lon order as CompareTo(Location), but in the NaN fallback it uses the
        /// caller-supplied comparer in place of the default generic comparer. Claim.CompareTo
        /// reaches Location through this overload.
        /// </summary>
        public int CompareTo(object obj, System.Collections.IComparer comp)
        {
            Location location = (Location)obj;
            if (this != null)
            {
                if (location != null)
                {
                    int num1;
                    double num2 = this.lat;
                    double num3 = location.lat;
                    int num4;
                    if (num2 < num3)
                        num4 = -1;
                    else if (num2 > num3)
                        num4 = 1;
                    else if (num2 == num3)
                        num4 = 0;
                    else
                        num4 = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, num2, num3);
                    int num5 = num1 = num4;
                    if (num5 < 0)
                        return num1;
                    else if (num5 > 0)
                        return num1;
                    else
                    {
                        num2 = this.lon;
                        num3 = location.lon;
                        if (num2 < num3)
                            return -1;
                        else if (num2 > num3)
                            return 1;
                        else if (num2 == num3)
                            return 0;
                        else
                            return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, num2, num3);
                    }
                }
                else
                    return 1;
            }
            else if (location != null)
                return -1;
            return 0;
        }
        /// <summary>
        /// Folds lon first and then lat into an accumulator that starts at 0. Each step adds a
        /// fixed constant, the field's hash under comp, and the accumulator shifted as (acc
        /// &lt;&lt; 6) + (acc &gt;&gt; 2). Locations with equal coordinates therefore hash the same
        /// under the same comparer.
        /// </summary>
        public int GetHashCode(System.Collections.IEqualityComparer comp)
        {
            if (this != null)
            {
                int num1 = 0;
                int num2 = -1640531527;
                int num3 = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.lon);
                // num1 is 0, so this term is 0 and the first step reduces to the constant plus the
                // hash of lon.
                int num4 = (num1 << 6) + (num1 >> 2);
                int num5 = num2 + (num3 + num4);
                int num6 = -1640531527;
                int num7 = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, this.lat);
                int num8 = (num5 << 6) + (num5 >> 2);
                int num9 = num6 + (num7 + num8);
                return num9;
            }
            return 0;
        }
        /// <summary>
        /// The parameterless hash uses F#'s GenericEqualityComparer, the same comparer path
        /// Claim.GetHashCode uses for its location.
        /// </summary>
        public override int GetHashCode()
        {
            return GetHashCode(Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
        }
        /// <summary>
        /// Compares with plain == on both doubles, so a NaN coordinate makes two Locations unequal
        /// here even when both hold NaN. Equals(Location) treats that case differently.
        /// </summary>
        public bool Equals(object obj, System.Collections.IEqualityComparer comp)
        {
            if (this != null)
            {
                Location location = obj as Location;
                if (location != null)
                {
                    if (this.lat == location.lat)
                        return this.lon == location.lon;
                    return false;
                }
                return false;
            }

            return obj == null;
        }
        /// <summary>
        /// Equality that treats NaN as equal to NaN. A field matches when the values are == or when
        /// both are NaN. Example: (NaN, 1.0) equals (NaN, 1.0) through this overload but not
        /// through Equals(object, comp).
        /// </summary>
        public bool Equals(Location obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    double num1 = this.lat;
                    double num2 = obj.lat;
                    int num3;
                    // x != x holds only for NaN. num3 becomes 1 only when both latitudes are NaN
                    // and is 0 in every other case.
                    if (num1 != num1)
                        num3 = !(num2 == num2) ? 1 : 0;
                    else
                        num3 = 0;
                    // num4 is 1 when both latitudes are NaN or when they compare equal, and 0
                    // otherwise.
                    int num4 = num3 != 0 ? 1 : (num1 == num2 ? 1 : 0);
                    int num5;
                    // Longitude is checked only after latitude matched, with the same NaN rule.
                    if (num4 != 0)
                    {
                        num1 = this.lon;
                        num2 = obj.lon;
                        int num6;
                        if (num1 != num1)
                            num6 = !(num2 == num2) ? 1 : 0;
                        else
                            num6 = 0;
                        num5 = num6 != 0 ? 1 : (num1 == num2 ? 1 : 0);
                    }
                    else
                        num5 = 0;
                    return num5 != 0;
                }
                return false;
            }
            return obj == null;
        }
        /// <summary>
        /// Null or any non-Location object gives false. Otherwise it delegates to Equals(Location),
        /// so NaN-tolerant equality applies to object-based lookups too.
        /// </summary>
        public override sealed bool Equals(object obj)
        {
            Location location = obj as Location;
            if (location != null)
                return this.Equals(location);
            return false;
        }
    }

    /// <summary>
    /// Immutable claim record with six fields. Comparison and equality walk them in declared order:
    /// id, policyId, policyType, description, location, status.
    /// </summary>
    [System.Serializable]
    public sealed class Claim : IEquatable<Claim>, System.Collections.IStructuralEquatable, IComparable<Claim>, IComparable, System.Collections.IStructuralComparable
    {
        /// <summary>
        /// Fields are internal so ClaimItems can read id, policyId and policyType directly. The
        /// public properties are read-only.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal string id;
        internal string policyId;
        internal string policyType;
        internal string description;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Location location;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal string status;
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
        public string Id { get { return this.id; } }
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
        public string PolicyId { get { return this.policyId; } }
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 2)]
        public string PolicyType { get { return this.policyType; } }
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 3)]
        public string Description { get { return this.description; } }
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 4)]
        public Location Location { get { return this.location; } }
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 5)]
        public string Status { get { return this.status; } }
        /// <summary>
        /// Stores each argument as given, with no validation or defaults.
        /// </summary>
        public Claim(string id, string policyId, string policyType, string description, Location location, string status)
        {
            this.id = id;
            this.policyId = policyId;
            this.policyType = policyType;
            this.description = description;
            this.location = location;
            this.status = status;
        }
        /// <summary>
        /// Compares the strings ordinally field by field and returns the first nonzero
        /// CompareOrdinal value as is, so the result need not be -1 or 1. Example: id "10" sorts
        /// before "9" because the character '1' precedes '9', and the later fields are never read.
        /// </summary>
        public int CompareTo(Claim obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int num1;
                    // genericComparer1 matters only at the location step, where it is passed to
                    // Location.CompareTo(object, IComparer).
                    System.Collections.IComparer genericComparer1 = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
                    int num2;
                    num2 = string.CompareOrdinal(this.id, obj.id);
                    int num3 = num1 = num2;
                    if (num3 < 0)
                        return num1;
                    else if (num3 > 0)
                        return num1;
                    else
                    {
                        genericComparer1 = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
                        int num4;
                        num4 = string.CompareOrdinal(this.policyId, obj.policyId);
                        int num5 = num1 = num4;
                        if (num5 < 0)
                            return num1;
                        else if (num5 > 0)
                            return num1;
                        else
                        {
                            genericComparer1 = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
                            int num6;
                            num6 = string.CompareOrdinal(this.policyType, obj.policyType);
                            int num7 = num1 = num6;
                            if (num7 < 0)
                                return num1;
                            else if (num7 > 0)
                                return num1;
                            else
                            {
                                genericComparer1 = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
                                int num8;
                                num8 = string.CompareOrdinal(this.description, obj.description);
                                int num9 = num1 = num8;
                                if (num9 < 0)
                                    return num1;
                                else if (num9 > 0)
                                    return num1;
                                else
                                {
                                    genericComparer1 = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
                                    int num10;
                                    Location location1 = this.location;
                                    object obj1 = obj.location;
                                    // Location ordering is lat then lon, and it decides only when
                                    // id, policy id, type and description are all equal.
                                    num10 = location1.CompareTo(obj1, genericComparer1);
                                    int num11 = num1 = num10;
                                    if (num11 < 0)
                                        return num1;
                                    else if (num11 > 0)
                                        return num1;
                                    else
                                    {
                                        // Status comes last. Its ordinal result is returned
                                        // directly, and 0 means all six fields are equal.
                                        genericComparer1 = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
                                        int num12;
                                        num12 = string.CompareOrdinal(this.status, obj.status);
                                        return num12;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                    return 1;
            }
            else if (obj != null)
                return -1;
            else
                return 0;
        }
        /// <summary>
        /// Casts and delegates. A non-Claim argument throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((Claim)obj);
        }
        /// <summary>
        /// Same field order as CompareTo(Claim), but the caller's comparer is passed to the
        /// location step in place of the default generic comparer.
        /// </summary>
        public int CompareTo(object obj, System.Collections.IComparer comp)
        {
            Claim claim = (Claim)obj;
            if (this != null)
            {
                if (claim != null)
                {
                    int num1;
                    num1 = string.CompareOrdinal(this.id, claim.id);
                    int num2 = num1;
                    if (num2 < 0)
                        return num1;
                    else if (num2 > 0)
                        return num1;
                    else
                    {
                        int num3;
                        num3 = string.CompareOrdinal(this.policyId, claim.policyId);
                        int num4 = num1 = num3;
                        if (num4 < 0)
                            return num1;
                        else if (num4 > 0)
                            return num1;
                        else
                        {
                            int num5;
                            num5 = string.CompareOrdinal(this.policyType, claim.policyType);
                            int num6 = num1 = num5;
                            if (num6 < 0)
                                return num1;
                            else if (num6 > 0)
                                return num1;
                            else
                            {
                                int num7;
                                num7 = string.CompareOrdinal(this.description, claim.description);
                                int num8 = num1 = num7;
                                if (num8 < 0)
                                    return num1;
                                else if (num8 > 0)
                                    return num1;
                                else
                                {
                                    int num9;
                                    Location location1 = this.location;
                                    object obj1 = claim.location;
                                    num9 = location1.CompareTo(obj1, comp);
                                    int num10 = num1 = num9;
                                    if (num10 < 0)
                                        return num1;
                                    else if (num10 > 0)
                                        return num1;
                                    else
                                    {
                                        int num11;
                                        num11 = string.CompareOrdinal(this.status, claim.status);
                                        return num11;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                    return 1;
            }
            else if (claim != null)
                return -1;
            else
                return 0;
        }
        /// <summary>
        /// Folds the fields in reverse declared order: status, location, description, policyType,
        /// policyId, id. Each step uses the same constant-plus-shifted-accumulator mix as Location.
        /// A null string contributes 0. Strings use their own GetHashCode, and only the location
        /// hash goes through comp.
        /// </summary>
        public int GetHashCode(System.Collections.IEqualityComparer comp)
        {
            if (this != null)
            {
                int num1 = 0;
                int num2 = -1640531527;
                int num3 = this.status != null ? this.status.GetHashCode() : 0;
                int num4 = (num1 << 6) + (num1 >> 2);
                int num5 = num2 + (num3 + num4);
                int num6 = -1640531527;
                // Calls into Location's comparer-based hash, so equal coordinates contribute equal
                // values.
                int num7 = this.location.GetHashCode(comp);
                int num8 = (num5 << 6) + (num5 >> 2);
                int num9 = num6 + (num7 + num8);
                int num10 = -1640531527;
                int num11 = this.description != null ? this.description.GetHashCode() : 0;
                int num12 = (num9 << 6) + (num9 >> 2);
                int num13 = num10 + (num11 + num12);
                int num14 = -1640531527;
                int num15 = this.policyType != null ? this.policyType.GetHashCode() : 0;
                int num16 = (num13 << 6) + (num13 >> 2);
                int num17 = num14 + (num15 + num16);
                int num18 = -1640531527;
                int num19 = this.policyId != null ? this.policyId.GetHashCode() : 0;
                int num20 = (num17 << 6) + (num17 >> 2);
                int num21 = num18 + (num19 + num20);
                int num22 = -1640531527;
                int num23 = this.id != null ? this.id.GetHashCode() : 0;
                int num24 = (num21 << 6) + (num21 >> 2);
                int num25 = num22 + (num23 + num24);
                return num25;
            }
            return 0;
        }
        /// <summary>
        /// The parameterless hash uses F#'s GenericEqualityComparer for the location part.
        /// </summary>
        public override int GetHashCode()
        {
            return GetHashCode(Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
        }
        /// <summary>
        /// string.Equals is ordinal and treats two nulls as equal. The location is checked through
        /// Equals(object, comp), so a NaN coordinate makes two otherwise identical claims unequal
        /// here.
        /// </summary>
        public bool Equals(object obj, System.Collections.IEqualityComparer comp)
        {
            if (this != null)
            {
                Claim claim = obj as Claim;
                if (claim != null)
                {
                    if (string.Equals(this.id, claim.id))
                    {
                        if (string.Equals(this.policyId, claim.policyId))
                        {
                            if (string.Equals(this.policyType, claim.policyType))
                            {
                                if (string.Equals(this.description, claim.description))
                                {
                                    Location location1 = this.location;
                                    object obj1 = claim.location;
                                    if (location1.Equals(obj1, comp))
                                        return string.Equals(this.status, claim.status);
                                    return false;
                                }
                                return false;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return obj == null;
        }
        /// <summary>
        /// Same field-by-field check, but the location goes through Equals(Location), where NaN
        /// coordinates match NaN.
        /// </summary>
        public bool Equals(Claim obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    if (string.Equals(this.id, obj.id))
                    {
                        if (string.Equals(this.policyId, obj.policyId))
                        {
                            if (string.Equals(this.policyType, obj.policyType))
                            {
                                if (string.Equals(this.description, obj.description))
                                {
                                    // Status is checked only after every earlier field matched.
                                    if (this.location.Equals(obj.location))
                                        return string.Equals(this.status, obj.status);
                                    return false;
                                }
                                return false;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return obj == null;
        }
        /// <summary>
        /// Null or any non-Claim object gives false. Otherwise it uses Equals(Claim).
        /// </summary>
        public override sealed bool Equals(object obj)
        {
            Claim claim = obj as Claim;
            if (claim != null)
                return this.Equals(claim);
            return false;
        }
    }

    /// <summary>
    /// F# function object used by getClaims through ListModule.Map. It unpacks a seven-item row and
    /// builds a Claim, turning items 5 and 6 into a Location(lat, lon).
    /// </summary>
    [Serializable]
    internal class ClaimFromTuple : FSharpFunc<ClaimRow, Claim>
    {
        internal ClaimFromTuple() { }
        public override Claim Invoke(ClaimRow tupledArg)
        {
            string id = tupledArg.Item1;
            string policyId = tupledArg.Item2;
            string policyType = tupledArg.Item3;
            string description = tupledArg.Item4;
            double lat = tupledArg.Item5;
            double lon = tupledArg.Item6;
            string status = tupledArg.Item7;
            // The Location is created here from the two doubles, so every claim built from a row
            // carries a non-null location.
            return new Claim(id, policyId, policyType, description, new Location(lat, lon), status);
        }
    }

    [Serializable]
    internal partial class GetClaimsAsyncBody : FSharpFunc<Unit, FSharpAsync<FSharpList<Claim>>>
    {
        /// <summary>
        /// getClaimsAsync creates a new instance on each call and hands it to Delay.
        /// </summary>
        internal GetClaimsAsyncBody() { }
    }

    /// <summary>
    /// Click handler for the detail page's Back button. It ignores both the element and the mouse
    /// event.
    /// </summary>
    [Serializable]
    internal class BackButtonClick : OptimizedClosures.FSharpFunc<Element, IntelliFactory.WebSharper.Html.Events.MouseEvent, Unit>
    {
        internal BackButtonClick() { }
        public override Unit Invoke(Element _arg2, IntelliFactory.WebSharper.Html.Events.MouseEvent _arg1)
        {
            // Slides left back to the page with id "claims", the list page that ClaimsPage builds.
            SiteCommon.Nav.transitionWith(SiteCommon.Nav.SlideLeft, IntelliFactory.WebSharper.JQuery.JQuery.Of("#claims"));
            return null;
        }
    }

    /// <summary>
    /// Click handler for one list item. It keeps the claim it was built for.
    /// </summary>
    [Serializable]
    internal class ClaimItemClick : OptimizedClosures.FSharpFunc<Element, IntelliFactory.WebSharper.Html.Events.MouseEvent, Unit>
    {
        /// <summary>
        /// Set once in the constructor. It is the claim this item passes on when clicked.
        /// </summary>
        public Claim p;
        internal ClaimItemClick(Claim p)
        {
            this.p = p;
        }
        public override Unit Invoke(Element _arg2, IntelliFactory.WebSharper.Html.Events.MouseEvent _arg1)
        {
            // Passes the captured claim to ClaimController.ViewDetail.
            Claims.ClaimController.ViewDetail(p);
            return null;
        }
    }

    /// <summary>
    /// Second half of LoadClaims. It receives the fetched list, rebuilds the listview and completes
    /// at once with an empty async.
    /// </summary>
    [Serializable]
    internal class RenderClaims : FSharpFunc<FSharpList<Claim>, FSharpAsync<Unit>>
    {
        internal RenderClaims() { }
        public override FSharpAsync<Unit> Invoke(FSharpList<Claim> claims)
        {
            // The ul carries data-role "listview". ToList forces the lazy ClaimItems iterator, so
            // every item and click binding exists before the DOM is touched.
            Element claimsList = IntelliFactory.WebSharper.Html.Operators.op_MinusLess<Element>(Default.Tags.NewTag<IPagelet>("ul", FSharpList<IPagelet>.Cons(Default.HTML5.Attr.Data("role", "listview"), FSharpList<IPagelet>.Empty)), SeqModule.ToList<Element>(ClaimItems(claims)));
            // Finds the content div inside the "#claims" page and empties it with Html("").
            // Repeated loads therefore replace the old list instead of adding a second one.
            IntelliFactory.WebSharper.JQuery.JQuery claimsDOM = IntelliFactory.WebSharper.JQuery.JQuery.Of("#claims").Children(":jqmData(role=content)").Html("");
            // Get(0) takes the first matched content element. In the DOM, InsertBefore with a null
            // reference node appends the list as the last child.
            claimsDOM.Get(0).InsertBefore(claimsList.Dom, null);
            // Triggering "create" makes jQuery Mobile enhance the newly inserted markup. Without
            // it the ul would keep its plain, unstyled look.
            claimsDOM.Trigger("create");
            // Zero is an async that finishes immediately with unit. All rendering above happens
            // synchronously inside Invoke.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
    }

    /// <summary>
    /// Body of LoadClaims. It runs when the delayed async starts.
    /// </summary>
    [Serializable]
    internal class LoadClaimsBody : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        internal LoadClaimsBody() { }
        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            // Bind runs getClaimsAsync first and then passes its claim list to a new RenderClaims,
            // so rendering happens only after the fetch completes.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<FSharpList<Claim>, Unit>(Claims.getClaimsAsync(), new RenderClaims());
        }
    }

    /// <summary>
    /// Click handler for the New button on the claims page. It ignores both the element and the
    /// mouse event.
    /// </summary>
    [Serializable]
    internal class NewClaimButtonClick : OptimizedClosures.FSharpFunc<Element, IntelliFactory.WebSharper.Html.Events.MouseEvent, Unit>
    {
        internal NewClaimButtonClick() { }
        public override Unit Invoke(Element _arg2, IntelliFactory.WebSharper.Html.Events.MouseEvent _arg1)
        {
            // Slides right to the element with id "newClaim".
            SiteCommon.Nav.transitionWith(SiteCommon.Nav.SlideRight, IntelliFactory.WebSharper.JQuery.JQuery.Of("#newClaim"));
            return null;
        }
    }

    /// <summary>
    /// Handler wrapped by ShowBusyBinding. It ignores the event and passes the content area of the
    /// "#claims" page to SiteCommon.ShowBusy. RenderClaims later empties that same area.
    /// </summary>
    [Serializable]
    internal class ShowBusyOnPageShow : FSharpFunc<IntelliFactory.WebSharper.JQuery.Mobile.PageShowEvent, Unit>
    {
        internal ShowBusyOnPageShow() { }
        public override Unit Invoke(IntelliFactory.WebSharper.JQuery.Mobile.PageShowEvent _arg3)
        {
            SiteCommon.ShowBusy(IntelliFactory.WebSharper.JQuery.JQuery.Of("#claims").Children(":jqmData(role=content)"));
            return null;
        }
    }

    [Serializable]
    internal partial class ShowBusyBinding : FSharpFunc<Element, Unit>
    {
        /// <summary>
        /// The handler given to the constructor. ClaimsPage passes a ShowBusyOnPageShow here.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<IntelliFactory.WebSharper.JQuery.Mobile.PageShowEvent, Unit> f;
        internal ShowBusyBinding(FSharpFunc<IntelliFactory.WebSharper.JQuery.Mobile.PageShowEvent, Unit> f)
        {
            this.f = f;
        }
    }

    /// <summary>
    /// Handler wrapped by LoadClaimsBinding. Each run starts a fresh fetch-and-render.
    /// </summary>
    [Serializable]
    internal class LoadClaimsOnPageShow : FSharpFunc<IntelliFactory.WebSharper.JQuery.Mobile.PageShowEvent, Unit>
    {
        internal LoadClaimsOnPageShow() { }
        public override Unit Invoke(IntelliFactory.WebSharper.JQuery.Mobile.PageShowEvent _arg4)
        {
            // A new delayed async is built on every run, so each run fetches the claims again.
            FSharpAsync<Unit> loadClaims = Claims.LoadClaims();
            // Passing null as the optional cancellation token means none, so the default token is
            // used. Start does not wait, so the handler returns before the claims arrive.
            FSharpAsync.Start(loadClaims, null);
            return null;
        }
    }

    [Serializable]
    internal partial class LoadClaimsBinding : FSharpFunc<Element, Unit>
    {
        /// <summary>
        /// The handler given to the constructor. ClaimsPage passes a LoadClaimsOnPageShow here.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public FSharpFunc<IntelliFactory.WebSharper.JQuery.Mobile.PageShowEvent, Unit> f;
        internal LoadClaimsBinding(FSharpFunc<IntelliFactory.WebSharper.JQuery.Mobile.PageShowEvent, Unit> f)
        {
            this.f = f;
        }
    }
}
