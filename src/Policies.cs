/*
 * Supplies a fixed set of insurance policies from the server and renders them as a jQuery Mobile
 * page on the client. Policy is an immutable record whose equality, ordering and hashing are
 * delegated to static helpers of the enclosing class, which compare fields in the order id, type,
 * premium, coverage, expiry, description. getPolicies builds the list, getPoliciesAsync wraps it
 * for remote async calls, and LoadPolicies awaits that call, turns each policy into a collapsible
 * list item and writes the markup into the page's content area. PoliciesPage builds the empty page
 * and wires its show events so a busy indicator appears first and LoadPolicies then replaces it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IntelliFactory.WebSharper.Core.Attributes;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Html = IntelliFactory.WebSharper.Html;
using PageShowEvent = IntelliFactory.WebSharper.JQuery.Mobile.PageShowEvent;

/// <summary>
/// Server-side remote methods feed the client-side page builders here; the page id "policies" and
/// its data-role=content child are the hook LoadPolicies fills, so renaming either breaks loading.
/// </summary>
public static class Policies
{
    /// <summary>
    /// Serializable immutable record for one policy that implements both plain and structural
    /// equality and comparison, sharing the actual work with the static helpers below so the typed
    /// and structural paths agree on field order.
    /// </summary>
    [Serializable]
    public sealed class Policy : IEquatable<Policies.Policy>, IComparable, IComparable<Policies.Policy>, IStructuralEquatable, IStructuralComparable
    {
        /// <summary>
        /// Backing fields are written only by the constructor and are internal so the static
        /// compare, hash and equality helpers can read them directly instead of going through the
        /// getters.
        /// </summary>
        internal string id;

        internal string type;

        internal double premium;

        internal double coverage;

        internal DateTime expires;

        internal string description;

        public string Id
        {
            get
            {
                return this.id;
            }
        }

        public string Type
        {
            get
            {
                return this.type;
            }
        }

        public double Premium
        {
            get
            {
                return this.premium;
            }
        }

        public double Coverage
        {
            get
            {
                return this.coverage;
            }
        }

        public DateTime Expires
        {
            get
            {
                return this.expires;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// Stores the arguments as given without checking them, so null strings and NaN amounts are
        /// accepted and later met by the comparison and hash helpers.
        /// </summary>
        public Policy(string id, string type, double premium, double coverage, DateTime expires, string description)
        {
            this.id = id;
            this.type = type;
            this.premium = premium;
            this.coverage = coverage;
            this.expires = expires;
            this.description = description;
        }

        /// <summary>
        /// Orders by id, then type, each with ordinal string comparison, then falls through to
        /// compareRemaining for the numeric, date and description fields; a null argument returns
        /// 1, so this instance sorts after null.
        /// </summary>
        public int CompareTo(Policies.Policy obj)
        {
            if (obj == null)
            {
                return 1;
            }
            // Ordinal comparison treats a null string as less than any non-null one, so policies
            // with null ids still sort without throwing.
            int c = string.CompareOrdinal(id, obj.id);
            if (c != 0)
            {
                return c;
            }
            c = string.CompareOrdinal(type, obj.type);
            if (c != 0)
            {
                return c;
            }
            return Policies.compareRemaining(this, obj);
        }

        public int CompareTo(object obj)
        {
            // The cast throws InvalidCastException for any argument that is not a Policy, while a
            // null argument casts to null and gets 1 from the typed overload.
            return CompareTo((Policies.Policy)obj);
        }

        /// <summary>
        /// Same ordering as the typed CompareTo, but the supplied comparer is forwarded for
        /// premium, coverage and expiry so a caller can control how those three are compared.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            // Direct cast, so a non-Policy argument throws here before the null check is reached.
            Policies.Policy other = (Policies.Policy)obj;
            if (other == null)
            {
                return 1;
            }
            int c = string.CompareOrdinal(id, other.id);
            if (c != 0)
            {
                return c;
            }
            c = string.CompareOrdinal(type, other.type);
            if (c != 0)
            {
                return c;
            }
            return Policies.compareRemainingWith(comp, this, other);
        }

        /// <summary>
        /// Delegates to hashWith; the comparer only affects the date and double parts, because the
        /// string fields are hashed with their own GetHashCode.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            return Policies.hashWith(comp, this);
        }

        public sealed override int GetHashCode()
        {
            // Uses the generic equality comparer so the plain hash matches the structural hash
            // under default comparison.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Structural equality compares doubles with ==, so a NaN premium or coverage never matches
        /// here, unlike Equals(Policy), which treats two NaNs as equal; only the expiry goes
        /// through the supplied comparer.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            Policies.Policy other = obj as Policies.Policy;
            if (other == null)
            {
                return false;
            }
            return string.Equals(id, other.id)
                && string.Equals(type, other.type)
                && premium == other.premium
                && coverage == other.coverage
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<DateTime>(comp, expires, other.expires)
                && string.Equals(description, other.description);
        }

        /// <summary>
        /// Strict equality, also reached from Equals(object); the field rules live in equalsStrict.
        /// </summary>
        public bool Equals(Policies.Policy obj)
        {
            return Policies.equalsStrict(this, obj);
        }

        public sealed override bool Equals(object obj)
        {
            // The as-cast turns both null and any other type into false without throwing.
            Policies.Policy other = obj as Policies.Policy;
            if (other != null)
            {
                return Equals(other);
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Default entry point for the tail of the ordering, reached only once id and type are equal.
    /// </summary>
    internal static int compareRemaining(Policies.Policy @this, Policies.Policy obj)
    {
        return compareRemainingWith(LanguagePrimitives.GenericComparer, @this, obj);
    }

    /// <summary>
    /// Compares premium, then coverage, then expiry through the given comparer and stops at the
    /// first nonzero result; for premiums of 200 and 300 it returns a negative value at once and
    /// coverage is never looked at. Description, the final key, uses ordinal comparison regardless
    /// of the comparer.
    /// </summary>
    internal static int compareRemainingWith(IComparer comp, Policies.Policy @this, Policies.Policy obj)
    {
        int c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, @this.premium, obj.premium);
        if (c != 0)
        {
            return c;
        }
        c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, @this.coverage, obj.coverage);
        if (c != 0)
        {
            return c;
        }
        c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTime>(comp, @this.expires, obj.expires);
        if (c != 0)
        {
            return c;
        }
        return string.CompareOrdinal(@this.description, obj.description);
    }

    /// <summary>
    /// Folds the six fields into one int in reverse field order, description first and id last,
    /// each step feeding the previous result into combineHash; a null string contributes 0.
    /// </summary>
    internal static int hashWith(IEqualityComparer comp, Policies.Policy @this)
    {
        int hash = 0;
        hash = combineHash(hash, @this.description != null ? @this.description.GetHashCode() : 0);
        hash = combineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<DateTime>(comp, @this.expires));
        hash = combineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, @this.coverage));
        hash = combineHash(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, @this.premium));
        hash = combineHash(hash, @this.type != null ? @this.type.GetHashCode() : 0);
        hash = combineHash(hash, @this.id != null ? @this.id.GetHashCode() : 0);
        return hash;
    }

    private static int combineHash(int hash, int value)
    {
        // Shifts the running hash left by 6 and right by 2, adds both to the new value, then adds
        // a fixed constant; sums that overflow wrap in the default unchecked context. For hash 0
        // and value 5 the result is -1640531527 + 5 = -1640531522.
        return -1640531527 + (value + ((hash << 6) + (hash >> 2)));
    }

    /// <summary>
    /// A null other gives false; strings use string.Equals, so two nulls match, and doubles go
    /// through sameDouble, so NaN matches NaN, while the expiry uses F# equivalence-relation
    /// equality.
    /// </summary>
    internal static bool equalsStrict(Policies.Policy @this, Policies.Policy obj)
    {
        if (obj == null)
        {
            return false;
        }
        return string.Equals(@this.id, obj.id)
            && string.Equals(@this.type, obj.type)
            && sameDouble(@this.premium, obj.premium)
            && sameDouble(@this.coverage, obj.coverage)
            && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<DateTime>(@this.expires, obj.expires)
            && string.Equals(@this.description, obj.description);
    }

    private static bool sameDouble(double a, double b)
    {
        // NaN never equals itself under ==, so that case is tested first; positive and negative
        // zero still count as equal through ==.
        return (double.IsNaN(a) && double.IsNaN(b)) || a == b;
    }

    /// <summary>
    /// Remote method run on the server that returns the same three policies on every call, building
    /// the list afresh each time.
    /// </summary>
    [Remote]
    public static FSharpList<Policies.Policy> getPolicies()
    {
        // Each tuple lists values in constructor argument order: id, type, premium, coverage,
        // expiry, description.
        var allData = ListModule.OfArray(new[]{
            Tuple.Create("1111", "Automotive", 200.0, 250000.0, new DateTime(2013, 12, 31), "Cars, motorbikes, trucks, boats"),
            Tuple.Create("2222", "Home", 300.0, 500000.0, new DateTime(2020, 12, 31), "General household"),
            Tuple.Create("3333", "Flood", 250.0, 1000000.0, new DateTime(2015, 12, 31), "Flooding due to a landslide, hurricane, earthquake, or other natural disaster")
        });
        // Map keeps the array order, so the page shows the policies in the order listed above.
        return ListModule.Map(
            FSharpFunc<Tuple<string, string, double, double, DateTime, string>, Policies.Policy>.FromConverter(p =>
                new Policy(p.Item1, p.Item2, p.Item3, p.Item4, p.Item5, p.Item6)),
            allData);
    }

    /// <summary>
    /// Async remote wrapper that LoadPolicies binds to on the client.
    /// </summary>
    [Remote]
    public static FSharpAsync<FSharpList<Policies.Policy>> getPoliciesAsync()
    {
        // Delay postpones the getPolicies call until the async is run rather than when it is
        // created.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpList<Policies.Policy>>(
            FSharpFunc<Unit, FSharpAsync<FSharpList<Policies.Policy>>>.FromConverter(_ =>
                ExtraTopLevelOperators.DefaultAsyncBuilder.Return<FSharpList<Policies.Policy>>(Policies.getPolicies())));
    }

    /// <summary>
    /// ReflectedDefinition keeps this body available for WebSharper's translation to client
    /// JavaScript, which it needs because it drives jQuery on the live page.
    /// </summary>
    [ReflectedDefinition]
    public static FSharpAsync<Unit> LoadPolicies()
    {
        // Awaits the remote list, builds the markup, writes it and completes with unit; nothing on
        // the page changes until the remote call returns, and an empty list yields an empty list
        // view.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ =>
            ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<FSharpList<Policies.Policy>, Unit>(Policies.getPoliciesAsync(),
            FSharpFunc<FSharpList<Policies.Policy>, FSharpAsync<Unit>>.FromConverter(policies =>
            {
                // Builds a wrapper div holding one listview ul; each policy becomes a collapsible
                // li whose h3 shows type and id separated by a space, then a ui-grid-a two-column
                // grid of label and value cells for premium, coverage and expiry, then a
                // full-width description. Block a holds each label and block b its value, so each
                // pair must stay adjacent; the row backgrounds alternate.
                var el = Html.Operators.op_MinusLess<Html.Element>(
                    Html.Default.Tags.NewTag<Html.IPagelet>("div", FSharpList<Html.IPagelet>.Empty),
                    new Html.Element[]
                    {
                        Html.Operators.op_MinusLess<Html.Element>(
                            Html.Default.Tags.NewTag<Html.IPagelet>("ul", new Html.IPagelet[]
                            {
                                Html.Default.HTML5.Attr.Data("role", "listview"),
                                Html.Default.Attr.Style("margin-left:-50px")
                            }),
                            SeqModule.ToList<Html.Element>(policies.Select(p =>
                                Html.Operators.op_MinusLess<Html.Element>(
                                    Html.Default.Tags.NewTag<Html.IPagelet>("li", new Html.IPagelet[]
                                    {
                                        Html.Default.HTML5.Attr.Data("role", "collapsible")
                                    }),
                                    new Html.Element[]
                                    {
                                        Html.Default.Tags.NewTag<Html.IPagelet>("h3", new Html.IPagelet[]
                                        {
                                            Html.Default.Tags.Text(p.Type),
                                            Html.Default.Tags.Text(" "),
                                            Html.Default.Tags.Text(p.Id)
                                        }),
                                        Html.Operators.op_MinusLess<Html.Element>(
                                            Html.Default.Tags.NewTag<Html.IPagelet>("div", new Html.IPagelet[]
                                            {
                                                Html.Default.Attr.Class("ui-grid-a")
                                            }),
                                            new Html.Element[]
                                            {
                                                Html.Operators.op_MinusLess<Html.IPagelet>(
                                                    Html.Default.Tags.NewTag<Html.IPagelet>("div", new Html.IPagelet[]
                                                    {
                                                        Html.Default.Attr.Class("ui-block-a"),
                                                        Html.Default.Attr.Style("font-weight:bold; font-size:smaller; background:#D6EBFF; padding:5px")
                                                    }),
                                                    new Html.IPagelet[] { Html.Default.Tags.Text("Premium") }),
                                                Html.Operators.op_MinusLess<Html.IPagelet>(
                                                    Html.Default.Tags.NewTag<Html.IPagelet>("div", new Html.IPagelet[]
                                                    {
                                                        Html.Default.Attr.Class("ui-block-b"),
                                                        Html.Default.Attr.Style("font-weight:bold; font-size:smaller; background:#D6EBFF; padding:5px")
                                                    }),
                                                    new Html.IPagelet[] { Html.Default.Tags.Text(p.Premium.ToString()) }),
                                                Html.Operators.op_MinusLess<Html.IPagelet>(
                                                    Html.Default.Tags.NewTag<Html.IPagelet>("div", new Html.IPagelet[]
                                                    {
                                                        Html.Default.Attr.Class("ui-block-a"),
                                                        Html.Default.Attr.Style("font-weight:bold; font-size:smaller; background:#E0FFFF; padding:5px")
                                                    }),
                                                    new Html.IPagelet[] { Html.Default.Tags.Text("Coverage") }),
                                                Html.Operators.op_MinusLess<Html.IPagelet>(
                                                    Html.Default.Tags.NewTag<Html.IPagelet>("div", new Html.IPagelet[]
                                                    {
                                                        Html.Default.Attr.Class("ui-block-b"),
                                                        Html.Default.Attr.Style("font-weight:bold; font-size:smaller; background:#E0FFFF; padding:5px")
                                                    }),
                                                    new Html.IPagelet[] { Html.Default.Tags.Text(p.Coverage.ToString()) }),
                                                Html.Operators.op_MinusLess<Html.IPagelet>(
                                                    Html.Default.Tags.NewTag<Html.IPagelet>("div", new Html.IPagelet[]
                                                    {
                                                        Html.Default.Attr.Class("ui-block-a"),
                                                        Html.Default.Attr.Style("font-weight:bold; font-size:smaller; background:#D6EBFF; padding:5px")
                                                    }),
                                                    new Html.IPagelet[] { Html.Default.Tags.Text("Expires") }),
                                                Html.Operators.op_MinusLess<Html.IPagelet>(
                                                    Html.Default.Tags.NewTag<Html.IPagelet>("div", new Html.IPagelet[]
                                                    {
                                                        Html.Default.Attr.Class("ui-block-b"),
                                                        Html.Default.Attr.Style("font-weight:bold; font-size:smaller; background:#D6EBFF; padding:5px")
                                                    }),
                                                    new Html.IPagelet[] { Html.Default.Tags.Text(p.Expires.ToString()) })
                                            }),
                                        Html.Operators.op_MinusLess<Html.IPagelet>(
                                            Html.Default.Tags.NewTag<Html.IPagelet>("div", new Html.IPagelet[]
                                            {
                                                Html.Default.Attr.Class("ui-grid-solo"),
                                                Html.Default.Attr.Style("font-size:smaller; background:#F5F5FF; padding:5px")
                                            }),
                                            new Html.IPagelet[] { Html.Default.Tags.Text(p.Description) })
                                    }))))
                    });

                // Only the HTML string of the built element is inserted, replacing the busy
                // indicator, and triggering create makes jQuery Mobile enhance the new listview
                // and collapsibles; without it the markup stays as unstyled plain HTML.
                IntelliFactory.WebSharper.JQuery.JQuery.Of("#policies").Children(":jqmData(role=content)").Html(el.Html).Trigger("create");

                // Zero finishes the async with unit once the page update has been made.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }))));
    }

    [ReflectedDefinition]
    public static Html.Element PoliciesPage()
    {
        // Header bar with theme b, carrying the shared home button and the page title.
        var header = Html.Operators.op_MinusLess<Html.Element>(
            Html.Default.Tags.NewTag<Html.IPagelet>("div", new Html.IPagelet[]
            {
                Html.Default.HTML5.Attr.Data("role", "header"),
                Html.Default.HTML5.Attr.Data("theme", "b")
            }),
            new Html.Element[]
            {
                SiteCommon.homeButton(),
                Html.Default.Tags.NewTag<Html.IPagelet>("h1", new Html.IPagelet[]
                {
                    Html.Default.Tags.Text("Policies")
                })
            });

        // Left empty on purpose: ShowBusy and LoadPolicies fill it after the page is shown.
        var content = Html.Default.Tags.NewTag<Html.IPagelet>("div", new Html.IPagelet[]
        {
            Html.Default.HTML5.Attr.Data("role", "content")
        });

        // The outer div's id and page role are what both show handlers look up by selector, and
        // the footer is told Policies is the current main page.
        var ele = Html.Operators.op_MinusLess<Html.Element>(
            Html.Default.Tags.NewTag<Html.IPagelet>("div", new Html.IPagelet[]
            {
                Html.Default.Id("policies"),
                Html.Default.HTML5.Attr.Data("role", "page")
            }),
            new Html.Element[]
            {
                header,
                content,
                SiteCommon.footer(SiteCommon.MainPages.Policies)
            });

        // Handler shows the busy indicator in the content div; it must target the same selector
        // LoadPolicies later overwrites.
        var f = FSharpFunc<PageShowEvent, Unit>.FromConverter(_ =>
        {
            // Looks up the content area by id each time the event fires rather than holding a
            // reference to it.
            SiteCommon.ShowBusy(IntelliFactory.WebSharper.JQuery.JQuery.Of("#policies").Children(":jqmData(role=content)"));
            // null is the unit value the F# function type expects.
            return null;
        });
        // Bound to before-show, so the busy indicator is in place before the loader below starts.
        SiteCommon.OnBeforeShow(f, ele);

        // Runs on every show, so each visit starts a new remote load and rebuilds the list from
        // scratch.
        var f2 = FSharpFunc<PageShowEvent, Unit>.FromConverter(_ =>
        {
            FSharpAsync<Unit> load = Policies.LoadPolicies();
            // Starts the load in the background with no cancellation token, since null is the F#
            // None, so the handler returns at once; a failing remote call is not caught here.
            FSharpAsync.Start(load, null);
            return null;
        });
        SiteCommon.OnShow(f2, ele);

        // The page is returned with empty content; its list appears only after the show events
        // run.
        return ele;
    }
}
