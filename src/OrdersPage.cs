/*
 * Loads unfilled orders when the orders page is shown and puts them in place of a placeholder
 * element as a jQuery Mobile list, and sends clicks on the routes button to route validation.
 * Attach must run first: it registers PageShowHandler, which calls LoadOrders on each show.
 * LoadOrders starts an async built from UnfilledOrdersLoader, which binds the result of
 * API.unfilledOrders to OrderListRenderer, and the renderer swaps the placeholder for the list.
 */
using System;
using IntelliFactory.WebSharper.Html;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using JQuery = IntelliFactory.WebSharper.JQuery.JQuery;
using Mobile = IntelliFactory.WebSharper.JQuery.Mobile;

public static partial class OrdersPage
{
    [ReflectedDefinition]
    public static void LoadOrders()
    {
        JQuery placeholder = JQuery.Of("#orders_ph");
        // After the first render the placeholder has been replaced by a list without that id, so
        // later page shows find nothing and do not load or render again.
        if (placeholder.Length > 0)
        {
            // Delay defers the loader, so the request is made only when the async is started, not
            // when it is built.
            FSharpAsync<Unit> work = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new UnfilledOrdersLoader(placeholder));
            // Passing null means no cancellation token is given, so the default one is used.
            FSharpAsync.Start(work, null);
        }
    }

    [ReflectedDefinition]
    public static void Attach()
    {
        JQuery.Of("#routes_button").On("click", new RouteValidationHandler());
        JQuery page = JQuery.Of("#orders_page");
        Mobile.Page.Show.On(page, new PageShowHandler());
    }

    [Serializable]
    internal class OrderListRenderer : FSharpFunc<FSharpList<API.Order>, FSharpAsync<Unit>>
    {
        public JQuery Placeholder;

        internal OrderListRenderer(JQuery placeholder)
        {
            Placeholder = placeholder;
        }

        public override FSharpAsync<Unit> Invoke(FSharpList<API.Order> orders)
        {
            Element list = OrderView.CreateList(orders);
            Placeholder.ReplaceWith(list.Body);
            // The list is added after the page has been enhanced, so its listview and checkbox
            // widgets have to be set up here, or they show as plain markup.
            Mobile.ListView.Init(JQuery.Of(list.Body));
            Mobile.CheckBoxRadio.Init(JQuery.Of(list.Body).Find("input[type=checkbox]"));
            // Zero is an async that has already finished, so the workflow ends once the list is in
            // the page.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
    }

    [Serializable]
    internal class UnfilledOrdersLoader : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        public JQuery Placeholder;

        internal UnfilledOrdersLoader(JQuery placeholder)
        {
            Placeholder = placeholder;
        }

        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            // The fixed argument is passed on as it is; when the request ends, Bind gives the
            // order list to the renderer.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<FSharpList<API.Order>, Unit>(API.unfilledOrders("48126"), new OrderListRenderer(Placeholder));
        }
    }

    [Serializable]
    internal class RouteValidationHandler : FSharpFunc<object, bool>
    {
        internal RouteValidationHandler()
        {
        }

        public override bool Invoke(object target)
        {
            return OrderController.validateAndRoute<object>(target);
        }
    }

    [Serializable]
    internal class PageShowHandler : FSharpFunc<Mobile.PageShowEvent, Unit>
    {
        internal PageShowHandler()
        {
        }

        public override Unit Invoke(Mobile.PageShowEvent ev)
        {
            LoadOrders();
            // Compiled F# code uses null for the unit value.
            return null;
        }
    }
}
