/*
 * Defines the site's single route and the page served for it. Action is a union type with one
 * case, Root. Pages builds that page from WebSharper's default Page. The head holds a viewport
 * tag. The body holds two jQuery Mobile page divs, orders_page and route_page, each with a fixed
 * header and a loader image placeholder. A last div hosts RootControl. Its body is an empty div,
 * and AppStartup's handlers are registered to run on it after it renders.
 */
using System;
using System.Collections.Generic;
using Handlers;
using IntelliFactory.Html;
using IntelliFactory.WebSharper;
using IntelliFactory.WebSharper.Web;
using IntelliFactory.WebSharper.JQuery;
using IntelliFactory.WebSharper.JQuery.Mobile;
using IntelliFactory.WebSharper.Html;
using IntelliFactory.WebSharper.Sitelets;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using WebControl = IntelliFactory.WebSharper.Web.Control;

namespace MobiFLW
{
    #region General Structures

    [System.Serializable]
    public class RootControl : IntelliFactory.WebSharper.Web.Control
    {
        [ReflectedDefinition]
        public override IPagelet Body
        {
            get
            {
                // Mobile.Use is called before the pagelet is built.
                Mobile.Use();
                // The div has no children and serves only as the pagelet on which the after-render
                // callback is registered.
                IPagelet res = IntelliFactory.WebSharper.Html.Default.Tags.NewTag<IPagelet>("div", FSharpList<IPagelet>.Empty);

                // AttachPagesHandler is wrapped as Next. Invoking the wrapper with res registers
                // it, so the pages are attached after res renders, not now.
                var afterRender = new AppStartup.AfterRenderHandler(new AppStartup.AttachPagesHandler());
                afterRender.Invoke(res);

                return res;
            }
        }
    }
    #endregion

    #region Sitelet Configuration
    
    /// <summary>
    /// Action has one case, Root. Equality, hashing and comparison treat any two Action instances
    /// as the same value.
    /// </summary>
    [System.Serializable, System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto), System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}"), Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
    public class Action : IEquatable<Action>, System.Collections.IStructuralEquatable, IComparable<Action>, IComparable, System.Collections.IStructuralComparable
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly Action _unique_Root = new Action();

        [System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal Action() { }

        [System.Diagnostics.DebuggerNonUserCodeAttribute, System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static Action Root {
            [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
            get { return Action._unique_Root; }
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never), System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Tag
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            get { return 0; }
        }

        [System.Runtime.CompilerServices.SpecialName, System.Diagnostics.DebuggerNonUserCodeAttribute]
        internal object __DebugDisplay()
        {
            return Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<Action, string>, Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public int CompareTo(Action obj)
        {
            // On an instance call, this is never null, so this returns 1 when obj is null and 0
            // for any Action. For example, Root.CompareTo(null) gives 1.
            return this == null ? (obj == null ? 0 : -1) : (obj == null ? 1 : 0);
        }

        public int CompareTo(object obj)
        {
            // Casting a non-null object that is not an Action throws InvalidCastException; null
            // goes on to the typed overload and gives 1.
            return this.CompareTo((Action)obj);
        }

        public int CompareTo(object obj, System.Collections.IComparer comp)
        {
            Action x = (Action)obj;
            // Same rule as the typed overload; comp is not used.
            return this == null ? (x == null ? 0 : -1) : (x == null ? 1 : 0);
        }

        public int GetHashCode(System.Collections.IEqualityComparer comp)
        {
            // Both branches return 0, so every Action hashes to 0, which agrees with all instances
            // being equal.
            if (this is Action)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }

        public sealed override int GetHashCode()
        {
            return this.GetHashCode(Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, System.Collections.IEqualityComparer comp)
        {
            // True for any Action obj, and false for null or any other type.
            return this is Action ? obj is Action : obj == null;
        }

        public bool Equals(Action obj)
        {
            // True for every non-null Action, since the type has no fields to compare.
            return this is Action ? obj != null : obj == null;
        }

        public sealed override bool Equals(object obj)
        {
            Action y = obj as Action;
            // Null or a non-Action obj gives false without calling the typed overload.
            return y != null ? this.Equals(y) : false;
        }
    }
    /// <summary>
    /// Pages exposes the page content and the helpers used to build the root page markup.
    /// </summary>
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    public static class Pages
    {
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        public static IntelliFactory.Html.Html.Element<Microsoft.FSharp.Core.Unit> viewportTag
        {
            get { return PageDefinitions.viewportTag; }
        }

        [Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] { 1, 1 })]
        public static IntelliFactory.Html.Html.Attribute<T> data<T>(string name, string value)
        {
            // The name gets a "data-" prefix, so data("role", "page") yields data-role="page", the
            // attribute form jQuery Mobile reads.
            return new IntelliFactory.Html.Html.Attribute<T>("data-" + name, value);
        }

        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        public static IntelliFactory.WebSharper.Sitelets.Content<Action> RootPage
        {
            // Returns the rootPage value held by PageDefinitions.
            get { return PageDefinitions.rootPage; }
        }

        [Serializable]
        internal class RootPageBuilder : FSharpFunc<IntelliFactory.WebSharper.Sitelets.Context<Action>, IntelliFactory.WebSharper.Sitelets.Page>
        {
            internal RootPageBuilder()
            {
            }

            public override IntelliFactory.WebSharper.Sitelets.Page Invoke(IntelliFactory.WebSharper.Sitelets.Context<Action> context)
            {
                // The default Page supplies the doctype and renderer, which are carried over
                // unchanged; only the title, head and body are set.
                IntelliFactory.WebSharper.Sitelets.Page page = IntelliFactory.WebSharper.Sitelets.Page.Default;

                // The route page header also sets data-add-back-btn="true". The routes_button link
                // has href "#". Its content is the image placeholders with ids orders_ph and
                // route_ph. The final div wraps RootControl, so its after-render startup runs once
                // the page markup is rendered.
                return new IntelliFactory.WebSharper.Sitelets.Page(page.Doctype, FSharpOption<string>.Some("Mobi Flower"), page.Renderer,
                    ListOf(Pages.viewportTag),
                    ListOf(
                        Container("div", ListOf(Pages.data<WebControl>("role", "page"), Attr("id", "orders_page")),
                            Container("div", ListOf(Pages.data<WebControl>("role", "header"), Pages.data<WebControl>("position", "fixed"), Pages.data<WebControl>("theme", "e")),
                                Heading("Orders"),
                                Container("a", ListOf(Attr("id", "routes_button"), Attr("href", "#")),
                                    Text("Route"))),
                            Container("div", ListOf(Pages.data<WebControl>("role", "content")),
                                Leaf("img", Attr("id", "orders_ph"), Attr("src", "images/ajax-loader.gif")))),
                        Container("div", ListOf(Pages.data<WebControl>("role", "page"), Attr("id", "route_page")),
                            Container("div", ListOf(Pages.data<WebControl>("role", "header"), Pages.data<WebControl>("add-back-btn", "true"), Pages.data<WebControl>("position", "fixed"), Pages.data<WebControl>("theme", "e")),
                                Heading("Route")),
                            Container("div", ListOf(Pages.data<WebControl>("role", "content")),
                                Leaf("img", Attr("id", "route_ph"), Attr("src", "images/ajax-loader.gif")))),
                        IntelliFactory.Html.Html.NewElement<RootControl, WebControl>("div", ListOf(new RootControl()))));
            }

            /// <summary>
            /// Keeps array order; an empty params call gives an empty F# list.
            /// </summary>
            private static FSharpList<T> ListOf<T>(params T[] items)
            {
                return ListModule.OfArray(items);
            }

            /// <summary>
            /// Unlike data, the name is used as is, with no prefix.
            /// </summary>
            private static IntelliFactory.Html.Html.Attribute<WebControl> Attr(string name, string value)
            {
                return new IntelliFactory.Html.Html.Attribute<WebControl>(name, value);
            }

            private static IntelliFactory.Html.Html.Element<WebControl> Text(string text)
            {
                return IntelliFactory.Html.Html.Element<WebControl>.NewTextContent(text);
            }

            private static IntelliFactory.Html.Html.Element<WebControl> Heading(string text)
            {
                // Wraps text in an h1 element.
                return IntelliFactory.Html.Html.NewElement<IntelliFactory.Html.Html.Element<WebControl>, WebControl>("h1", ListOf(Text(text)));
            }

            private static IntelliFactory.Html.Html.Element<WebControl> Leaf(string tag, params IntelliFactory.Html.Html.Attribute<WebControl>[] attributes)
            {
                // An element with attributes and no children, such as the img placeholders.
                return IntelliFactory.Html.Html.NewElement<IntelliFactory.Html.Html.Attribute<WebControl>, WebControl>(tag, ListOf(attributes));
            }

            private static IntelliFactory.Html.Html.Element<WebControl> Container(string tag, FSharpList<IntelliFactory.Html.Html.Attribute<WebControl>> attributes, params IntelliFactory.Html.Html.Element<WebControl>[] children)
            {
                // The tag is built with its attributes first; the -< operator then appends the
                // children in order.
                return IntelliFactory.Html.Html.op_MinusLess<WebControl, IntelliFactory.Html.Html.Element<WebControl>>(
                    IntelliFactory.Html.Html.NewElement<IntelliFactory.Html.Html.Attribute<WebControl>, WebControl>(tag, attributes),
                    ListOf(children));
            }
        }
    }
    #endregion
}
