using System;
using Microsoft.FSharp.Core;
using IntelliFactory.WebSharper.Html;
using IntelliFactory.WebSharper.Html.Events;
using IntelliFactory.WebSharper.JQuery.Mobile;
using Unit = Microsoft.FSharp.Core.Unit;
using Element = IntelliFactory.WebSharper.Html.Element;
using Operators = IntelliFactory.WebSharper.Html.Operators;
using Default = IntelliFactory.WebSharper.Html.Default;
using H5 = IntelliFactory.WebSharper.Html.Default.HTML5;
using JQuery = IntelliFactory.WebSharper.JQuery.JQuery;

namespace Website
{
    /// <summary>
    /// The storage behind SiteCommon's navigation and confirmation values. Each transition option
    /// wraps its config, so both hold the same settings.
    /// </summary>
    internal static class SiteValues
    {
        internal static ChangePageConfig slideRightConfig = new ChangePageConfig { Transition = "slide" };
        internal static ChangePageConfig slideLeftConfig = new ChangePageConfig { Transition = "slide", Reverse = true };
        internal static ChangePageConfig popConfig = new ChangePageConfig { Transition = "pop" };
        internal static FSharpOption<ChangePageConfig> slideRight { get { return FSharpOption<ChangePageConfig>.Some(slideRightConfig); } }
        internal static FSharpOption<ChangePageConfig> slideLeft { get { return FSharpOption<ChangePageConfig>.Some(slideLeftConfig); } }
        internal static FSharpOption<ChangePageConfig> pop { get { return FSharpOption<ChangePageConfig>.Some(popConfig); } }
        internal static readonly FSharpRef<string> prevPage = new FSharpRef<string>("");
        internal static readonly FSharpRef<SiteCommon.Nav.Direction> direction = new FSharpRef<SiteCommon.Nav.Direction>(SiteCommon.Nav.Direction.Forward);
        internal static readonly FSharpRef<string> yes = new FSharpRef<string>("");
        internal static readonly FSharpRef<string> no = new FSharpRef<string>("");
        internal static readonly FSharpRef<string> msg = new FSharpRef<string>("");
        internal static readonly FSharpRef<string> next = new FSharpRef<string>("");
    }

    public static partial class SiteCommon
    {
        /// <summary>Binds the handler on the page's show event.</summary>
        public static void OnPageShow(this Element page, Action<PageShowEvent> handler)
        {
            OnShow(FSharpFunc<PageShowEvent, Unit>.FromConverter(e => { handler(e); return null; }), page);
        }

        /// <summary>Replaces the target's content with the loading picture until a loader fills it.</summary>
        [ReflectedDefinition]
        public static void ShowBusy(JQuery target)
        {
            target.Html("<img src=\"images/ajax-loader.gif\" alt=\"loading\">");
        }

        /// <summary>
        /// Shows the message in the popup with id message_popup, made in the active page on first use.
        /// </summary>
        [ReflectedDefinition]
        public static void Popup(string message)
        {
            JQuery popup = JQuery.Of("#message_popup");
            if (popup.Length == 0)
            {
                Element p = Default.Tags.NewTag("div", new[] { H5.Attr.Data("role", "popup"), Default.Id("message_popup") });
                Mobile.Instance.ActivePage.Get(0).InsertBefore(p.Body, null);
                popup = JQuery.Of(p.Body);
            }
            IntelliFactory.WebSharper.JQuery.Mobile.Popup.Open(popup.Text(message));
        }

        /// <summary>Runs both workflows side by side and pairs their results.</summary>
        [ReflectedDefinition]
        public static Microsoft.FSharp.Control.FSharpAsync<Tuple<A, B>> op_LessBarBarGreater<A, B>(Microsoft.FSharp.Control.FSharpAsync<A> a, Microsoft.FSharp.Control.FSharpAsync<B> b)
        {
            var async = ExtraTopLevelOperators.DefaultAsyncBuilder;
            return async.Bind(Microsoft.FSharp.Control.FSharpAsync.StartChild(a, null), FSharpFunc<Microsoft.FSharp.Control.FSharpAsync<A>, Microsoft.FSharp.Control.FSharpAsync<Tuple<A, B>>>.FromConverter(child =>
                async.Bind(b, FSharpFunc<B, Microsoft.FSharp.Control.FSharpAsync<Tuple<A, B>>>.FromConverter(rb =>
                    async.Bind(child, FSharpFunc<A, Microsoft.FSharp.Control.FSharpAsync<Tuple<A, B>>>.FromConverter(ra => async.Return(Tuple.Create(ra, rb))))))));
        }

        /// <summary>
        /// The footer bar of a main page: one button per main page, the current one active. Pages
        /// further along slide in from the right, earlier ones from the left.
        /// </summary>
        [ReflectedDefinition]
        public static Element footer(MainPages current)
        {
            var pages = new[] {
                Tuple.Create(MainPages.Policies, "#policies", "Policies"),
                Tuple.Create(MainPages.Claims, "#claims", "Claims"),
                Tuple.Create(MainPages.Billing, "#billing", "Billing"),
                Tuple.Create(MainPages.ContactUs, "#contactus", "Contact Us") };
            Element list = Default.Tags.NewTag("ul", new IPagelet[0]);
            foreach (var page in pages)
            {
                var target = page;
                Element a = Operators.op_MinusLess(Default.Tags.NewTag("a", target.Item1.Equals(current) ? new[] { Default.Attr.Class("ui-btn-active") } : new IPagelet[0]),
                    new[] { Default.Tags.Text(target.Item3) });
                EventsPervasives.OnClick(FSharpFunc<Element, FSharpFunc<MouseEvent, Unit>>.FromConverter(w => FSharpFunc<MouseEvent, Unit>.FromConverter(e =>
                {
                    Nav.transitionWith(target.Item1.CompareTo(current) < 0 ? Nav.SlideLeft : Nav.SlideRight, JQuery.Of(target.Item2));
                    return null;
                }))).Invoke(a);
                Operators.op_MinusLess(list, new[] { Operators.op_MinusLess(Default.Tags.NewTag("li", new IPagelet[0]), new[] { a }) });
            }
            return Operators.op_MinusLess(Default.Tags.NewTag("div", new[] { H5.Attr.Data("role", "footer"), H5.Attr.Data("position", "fixed"), H5.Attr.Data("theme", "b") }),
                new[] { Operators.op_MinusLess(Default.Tags.NewTag("div", new[] { H5.Attr.Data("role", "navbar") }), new[] { list }) });
        }

        public static partial class Nav
        {
            /// <summary>
            /// Keeps the message and the page to go on to, then shows the notification dialog,
            /// whose show handler prints the message.
            /// </summary>
            public static void showNotification(string message, string next)
            {
                ConfirmationState.g_msg.contents = message;
                ConfirmationState.g_next.contents = next;
                transitionWith(Pop, JQuery.Of("#notificationDialog"));
            }

            /// <summary>Ok of the notification: goes on to the page kept by showNotification.</summary>
            internal static void notificationClose()
            {
                transitionWith(Pop, JQuery.Of(ConfirmationState.g_next.contents));
            }
        }
    }
}
