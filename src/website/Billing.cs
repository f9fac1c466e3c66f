/*
 * Builds the billing page and fills it each time it is shown. The before-show handler puts a busy
 * indicator in the content area. The show handler starts LoadBilling, which fetches the policies
 * and replaces that area with one row per policy and a total row. Row renders a label with its
 * premium as a count bubble.
 */
using System.Globalization;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using IntelliFactory.WebSharper.Html;
using PageShowEvent = IntelliFactory.WebSharper.JQuery.Mobile.PageShowEvent;
using JQuery = IntelliFactory.WebSharper.JQuery.JQuery;
using Operators = IntelliFactory.WebSharper.Html.Operators;

namespace Website
{
    /// <summary>
    /// The billing page: the premium of each policy and their total, loaded on each page show
    /// like the policies page.
    /// </summary>
    public static class Billing
    {
        [ReflectedDefinition]
        public static FSharpAsync<Unit> LoadBilling()
        {
            // The same builder is used for Delay, Bind and Zero.
            var builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            // Delay means nothing runs, and no policies are fetched, until the async is started.
            // Each start fetches again.
            return builder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ =>
                builder.Bind(Policies.getPoliciesAsync(), FSharpFunc<FSharpList<Policies.Policy>, FSharpAsync<Unit>>.FromConverter(policies =>
                {
                    // The total row is always last. An empty policy list yields only "Total" with
                    // 0.
                    var rows = policies.Select(p => Row(p.Type + " " + p.Id, p.Premium))
                        .Concat(new[] { Row("Total", policies.Sum(p => p.Premium)) });
                    Element list = Operators.op_MinusLess(Default.Tags.NewTag("ul", new[] { Default.HTML5.Attr.Data("role", "listview") }), rows);
                    // Trigger("create") has jQuery Mobile style the new list markup.
                    JQuery.Of("#billing").Children(":jqmData(role=content)").Html(Default.Tags.NewTag("div", new[] { list }).Html).Trigger("create");
                    return builder.Zero();
                }))));
        }

        static Element Row(string label, double premium)
        {
            // The ui-li-count span shows the premium as a count bubble. The invariant culture
            // prints 12.5 as "12.5".
            return Default.Tags.NewTag("li", new[] {
                Default.Tags.Text(label),
                Operators.op_MinusLess(Default.Tags.NewTag("span", new[] { Default.Attr.Class("ui-li-count") }),
                    new[] { Default.Tags.Text(premium.ToString(CultureInfo.InvariantCulture)) }) });
        }

        [ReflectedDefinition]
        public static Element BillingPage()
        {
            Element header = Operators.op_MinusLess(
                Default.Tags.NewTag("div", new[] { Default.HTML5.Attr.Data("role", "header"), Default.HTML5.Attr.Data("theme", "b") }),
                new[] { SiteCommon.homeButton(), Default.Tags.NewTag("h1", new[] { Default.Tags.Text("Billing") }) });
            Element content = Default.Tags.NewTag("div", new[] { Default.HTML5.Attr.Data("role", "content") });
            Element page = Operators.op_MinusLess(
                Default.Tags.NewTag("div", new[] { Default.Id("billing"), Default.HTML5.Attr.Data("role", "page") }),
                new[] { header, content, SiteCommon.footer(SiteCommon.MainPages.Billing) });
            // The busy indicator stays until LoadBilling overwrites the content area.
            SiteCommon.OnBeforeShow(FSharpFunc<PageShowEvent, Unit>.FromConverter(_ =>
            {
                SiteCommon.ShowBusy(JQuery.Of("#billing").Children(":jqmData(role=content)"));
                return null;
            }), page);
            SiteCommon.OnShow(FSharpFunc<PageShowEvent, Unit>.FromConverter(_ =>
            {
                // Starts the load without waiting for it. A null cancellation token means the
                // default one.
                FSharpAsync.Start(LoadBilling(), null);
                return null;
            }), page);
            // The page is returned with both handlers already bound.
            return page;
        }
    }
}
