/*
 * Builds the client-side root element of a single page site that runs on jQuery Mobile. Main turns
 * on the mobile library, then returns a plain message element if SupportsHTML5 reports false.
 * Otherwise it builds eight page elements, nests them in one root div and returns that div. Page
 * setup waits for an after-render callback, so the jQuery calls act on elements that have already
 * been rendered. That callback sets up each child as a mobile page and then changes to the root.
 */
using System;
using IntelliFactory.WebSharper;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Html = IntelliFactory.WebSharper.Html;

namespace Website
{
    /// <summary>
    /// Code that runs on the client
    /// </summary>
	public static partial class MIScript
	{
        /// <summary>
        /// Client side main for the scripting part of the Single Page Application.
        /// The SPA navigates the user between the pages that make up
        /// the insurance website
        /// </summary>
        [ReflectedDefinition]
		public static Html.Element Main()
		{
            IntelliFactory.WebSharper.JQuery.Mobile.Mobile
                .Use();
            // Push state is switched off so that page changes do not rewrite the browser address
            // through the history API.
            IntelliFactory.WebSharper.JQuery.Mobile.Mobile.Instance.PushStateEnabled = false;
            if (!SupportsHTML5())
            {
                JavaScript.ClientSide<Unit>();
                return Html.Default.Tags.NewTag<Html.IPagelet>("div", ListModule.OfArray(new Html.IPagelet[] { Html.Default.Tags.Text("Use an HTML5 capable browser") }));
            }
            else
            {
                var policyPage = Policies.PoliciesPage();
                var claimsPage = Claims.ClaimsPage();
                var notifPage = SiteCommon.notificationPage();
                var dlgPage = SiteCommon.dialogPage();
                var claimsDetailPage = Claims.ClaimsDetailPage();
                var claimInputPage = ClaimInput.ClaimInputPage();
                var billingPage = Billing.BillingPage();
                var contactUsPage = ContactUs.ContactUsPage();
                // The order of this list sets the order of the child divs inside the root, and the
                // callback below reuses the same list.
                var pages = ListModule.OfArray(new Html.Element[] { policyPage, dlgPage, notifPage, claimsPage, claimsDetailPage, claimInputPage, contactUsPage, billingPage });
                var rootPage = Html.Default.Tags.NewTag<Html.Element>("div", pages);
                Html.Operators.OnAfterRender<Html.Element>(FuncConvert.ToFSharpFunc<Html.Element>(w =>
                    {
                        ListModule.Iterate<Html.Element>(FuncConvert.ToFSharpFunc<Html.Element>(elt =>
                        {
                            // Each child gets jQuery Mobile page setup before the change to the
                            // root page.
                            IntelliFactory.WebSharper.JQuery.Mobile.JQuery.Page(IntelliFactory.WebSharper.JQuery.JQuery.Of(elt.Body));
                        }), pages);

                        var rootPageAsJQuery= IntelliFactory.WebSharper.JQuery.JQuery.Of(rootPage.Body);
                        IntelliFactory.WebSharper.JQuery.Mobile.Mobile.Instance.ChangePage(rootPageAsJQuery);
                    }), rootPage);
                // The root is returned before it is rendered, and the callback above runs only
                // after rendering.
                return rootPage;
            }
		}
	}
}
