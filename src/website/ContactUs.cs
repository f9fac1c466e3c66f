/*
 * Builds a jQuery Mobile "Contact Us" page with two read-only company fields, a feedback textarea
 * and a Submit button. Clicking Submit starts SubmitFeedback in the background and fades the
 * content area at the same time. SubmitFeedback reads the textarea and calls the server method
 * postFeedbackAsync, which stores the text in a shared list and replies with a thank-you string.
 * That reply is then shown as a notification. Each time the page is shown again, the textarea is
 * cleared and the faded content is made fully opaque.
 */
using System;
using System.Globalization;
using IntelliFactory.WebSharper.Core.Attributes;
using IntelliFactory.WebSharper.Html;
using IntelliFactory.WebSharper.JQuery;
using IntelliFactory.WebSharper.JQuery.Mobile;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Attr = IntelliFactory.WebSharper.Html.Default.Attr;
using Tags = IntelliFactory.WebSharper.Html.Default.Tags;
using Html5Attr = IntelliFactory.WebSharper.Html.Default.HTML5.Attr;
using HtmlOps = IntelliFactory.WebSharper.Html.Operators;
using JQuery = IntelliFactory.WebSharper.JQuery.JQuery;
using Events = IntelliFactory.WebSharper.Html.Events;

namespace Website
{
    public static class ContactUs
    {
        /// <summary>
        /// Shared by every postFeedbackAsync call. List&lt;T&gt; is not thread-safe, so each write
        /// locks on the list itself.
        /// </summary>
        internal static readonly System.Collections.Generic.List<string> feedbackKept = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Marked Remote so the client-side SubmitFeedback can call it. The text is stored on the
        /// server side.
        /// </summary>
        [Remote]
        public static FSharpAsync<string> postFeedbackAsync(string s)
        {
            // Delay defers the store until the async actually runs. Calling postFeedbackAsync
            // alone records nothing, and each run of the returned async appends s again, even if s
            // is empty.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(FSharpFunc<Unit, FSharpAsync<string>>.FromConverter(_ =>
            {
                lock (feedbackKept) feedbackKept.Add(s);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return("Thank you for your feedback");
            }));
        }
        
        /// <summary>
        /// Passed to Animate as the set of target CSS values. The lowercase property name opacity
        /// is the CSS property that gets animated.
        /// </summary>
        [Serializable]
        public sealed class AnimConfig
        {
            private readonly double opacityValue;

            public AnimConfig(double opacity)
            {
                opacityValue = opacity;
            }

            public double opacity
            {
                get { return opacityValue; }
            }
        }

        /// <summary>
        /// ReflectedDefinition marks this method for translation to client code, where it can read
        /// the page's elements through jQuery.
        /// </summary>
        [ReflectedDefinition]
        public static FSharpAsync<Unit> SubmitFeedback()
        {
            var builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            return builder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ =>
            {
                // The textarea is read when the async runs, not when SubmitFeedback is called. Its
                // object value is turned into a string with invariant culture.
                var feedback = Convert.ToString(JQuery.Of("#feedbackText").Val(), CultureInfo.InvariantCulture);
                // Bind suspends until the server replies, then passes the reply text to
                // showNotification along with the "#policies" selector.
                return builder.Bind(postFeedbackAsync(feedback), FSharpFunc<string, FSharpAsync<Unit>>.FromConverter(result =>
                {
                    SiteCommon.Nav.showNotification(result, "#policies");
                    return builder.Zero();
                }));
            }));
        }
        

        [ReflectedDefinition]
        public static Element ContactUsPage()
        {
            Element divheader = HtmlOps.op_MinusLess(
                                   Tags.NewTag("div", new IPagelet[] { Html5Attr.Data("role", "header"), Html5Attr.Data("theme", "b") }),
                                   new Element[] {
                                       SiteCommon.homeButton(),
                                       Tags.NewTag("h1", new IPagelet[] { Tags.Text("Contact Us") })
                                   });

            Element submitButton = HtmlOps.op_MinusLess(
                                   Tags.NewTag("a", new IPagelet[] { Html5Attr.Data("role", "button") }),
                                   new IPagelet[] { Tags.Text("Submit") });
            // The curried handler is built first, then Invoke attaches it to submitButton.
            // FSharpAsync.Start does not wait, so the fade begins right away while the server call
            // is still pending. The fade takes #contactuscontent to opacity 0.1 over 2000 ms.
            EventsPervasives.OnClick(FSharpFunc<Element, FSharpFunc<Events.MouseEvent, Unit>>.FromConverter(el =>
                FSharpFunc<Events.MouseEvent, Unit>.FromConverter(args =>
                   {
                       FSharpAsync.Start(SubmitFeedback(), null);
                       JQuery.Of("#contactuscontent").Animate(new AnimConfig(0.1), 2000);
                       // Null stands in for F#'s unit return value.
                       return null;
                   }))).Invoke(submitButton);

            // The ids "contactuscontent" and "feedbackText" are looked up by selector in the click
            // handler, SubmitFeedback and the page-show handler. Renaming them here breaks those
            // lookups.
            Element divcontent = HtmlOps.op_MinusLess(
                                Tags.NewTag("div", new IPagelet[] { Html5Attr.Data("role", "content"), Attr.Id("contactuscontent") }),
                                new Element[] {
                                    HtmlOps.op_MinusLess(Tags.NewTag("div", new IPagelet[] { Html5Attr.Data("role", "fieldcontain") }), new Element[] {
                                        HtmlOps.op_MinusLess(Tags.NewTag("label", new IPagelet[] { Attr.For("companyName") }), new IPagelet[] { Tags.Text("Company:") }),
                                        Tags.NewTag("input", new IPagelet[] { Default.Id("companyName"), Attr.ReadOnly("true"), Attr.Value("XYZ Co."), Attr.Style("background:lightgray") })
                                    }),
                                    HtmlOps.op_MinusLess(Tags.NewTag("div", new IPagelet[] { Html5Attr.Data("role", "fieldcontain") }), new Element[] {
                                        HtmlOps.op_MinusLess(Tags.NewTag("label", new IPagelet[] { Attr.For("companyPhone") }), new IPagelet[] { Tags.Text("Phone:") }),
                                        Tags.NewTag("input", new IPagelet[] { Default.Id("companyPhone"), Attr.ReadOnly("true"), Attr.Value("(555)-123-4567"), Attr.Style("background:lightgray") })
                                    }),
                                    HtmlOps.op_MinusLess(Tags.NewTag("div", new IPagelet[] { Html5Attr.Data("role", "fieldcontain") }), new Element[] {
                                        HtmlOps.op_MinusLess(Tags.NewTag("label", new IPagelet[] { Attr.For("feedbackText") }), new IPagelet[] { Tags.Text("Feedback:") }),
                                        Tags.NewTag("textarea", new IPagelet[] { Default.Id("feedbackText"), Attr.Style("background-color:yellow") })
                                    }),
                                    submitButton
                                });
         

            Element page = HtmlOps.op_MinusLess(
                    Tags.NewTag("div", new IPagelet[] { Default.Id("contactus"), Html5Attr.Data("role", "page") }),
                    new Element[] {
                        divheader,
                        divcontent,
                        SiteCommon.footer(SiteCommon.MainPages.ContactUs)
                    });
            // After a submit the content stays at opacity 0.1 and the old text remains in the
            // textarea. Resetting both on every page show makes a return visit start with an
            // empty, fully visible form.
            page.OnPageShow(e =>
                {
                    JQuery.Of("#feedbackText").Val("");
                    JQuery.Of("#contactuscontent").Css("opacity", "1.0");
                });
            return page;
        }
    }
}
