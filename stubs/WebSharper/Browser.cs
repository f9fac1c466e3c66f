// Stand-in for WebSharper and its browser (WebSharper compiles the apps' client code to JavaScript that runs in a
// browser with jQuery Mobile; neither is served here, so the apps run in .NET over this stand-in). Browser is the
// host's side: the document, mounting an element or rendering a sitelet page into it (running the after-render
// callbacks), showing the first page, and the user's clicks, typing and ticks.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using IntelliFactory.WebSharper.Dom;
using JQ = IntelliFactory.WebSharper.JQuery.JQuery;

namespace IntelliFactory.WebSharper
{
    public static class Browser
    {
        static Element document = NewDocument();

        static Element NewDocument()
        {
            var html = new Element("html");
            html.InsertBefore(new Element("head"), null);
            html.InsertBefore(new Element("body"), null);
            return html;
        }

        /// <summary>The html element of the document.</summary>
        public static Element Document { get { return document; } }

        public static Element Head { get { return (Element)document.ChildNodes[0]; } }

        public static Element Body { get { return (Element)document.ChildNodes[1]; } }

        public static string Doctype { get; private set; } = "<!DOCTYPE html>";

        /// <summary>True once the app has turned jQuery Mobile on.</summary>
        public static bool MobileUsed { get; internal set; }

        /// <summary>Starts over with an empty document and no active page.</summary>
        public static void Reset()
        {
            lock (Node.Sync)
            {
                document = NewDocument();
                MobileUsed = false;
                JQuery.Mobile.Mobile.Reset();
            }
        }

        internal static bool InDocument(Node n)
        {
            while (n != null && n != document) n = n.parent;
            return n != null;
        }

        /// <summary>Appends the pagelet to the body and runs the after-render callbacks of its nodes.</summary>
        public static void Mount(Html.IPagelet pagelet)
        {
            lock (Node.Sync)
            {
                Body.InsertBefore(pagelet.Body, null);
                Rendered(pagelet.Body);
            }
        }

        /// <summary>Lays the sitelet's page out in the document (title and head, then body) and runs the
        /// after-render callbacks.</summary>
        public static void Render<T>(Sitelets.Content<T> content)
        {
            var page = content.GetPage(new Sitelets.Context<T>());
            lock (Node.Sync)
            {
                Doctype = page.Doctype;
                if (page.Title != null)
                    Head.InsertBefore(new Element("title"), null).InsertBefore(new TextNode(page.Title.Value), null);
                foreach (var h in page.Head) Head.InsertBefore(global::IntelliFactory.Html.Html.ToDom(h), null);
                foreach (var b in page.Body)
                {
                    var node = global::IntelliFactory.Html.Html.ToDom(b);
                    Body.InsertBefore(node, null);
                    Rendered(node);
                }
            }
        }

        static void Rendered(Node root)
        {
            foreach (var n in root.Subtree().ToList())
            {
                var run = n.afterRender.ToList();
                n.afterRender.Clear();
                foreach (var f in run) f();
            }
        }

        /// <summary>What jQuery Mobile does when the document is ready: changes to the first data-role=page.</summary>
        public static void ShowFirstPage()
        {
            JQuery.Mobile.Mobile.Instance.ChangePage(JQ.Of(JQ.Of("[data-role=page]").Get(0)));
        }

        /// <summary>The document as HTML.</summary>
        public static string Html { get { return Doctype + "\n" + document.OuterHtml; } }

        /// <summary>Clicks the node: its click handlers run, then its ancestors'.</summary>
        public static void Click(Node node) { node.Fire("click", new JQuery.Event(), true); }

        public static void Click(string selector) { Click(JQ.Of(selector).Get(0)); }

        /// <summary>Types the text into an input or textarea (replacing its value); change fires and bubbles.</summary>
        public static void Type(Node node, string text)
        {
            lock (Node.Sync)
            {
                ((Element)node).Value = text;
                node.Fire("change", new JQuery.Event(), true);
            }
        }

        public static void Type(string selector, string text) { Type(JQ.Of(selector).Get(0), text); }

        /// <summary>Ticks (or unticks) a checkbox or radio; ticking a radio unticks the others of its name.
        /// Change fires and bubbles.</summary>
        public static void Tick(Node node, bool on = true)
        {
            lock (Node.Sync)
            {
                var e = (Element)node;
                if (on && e.Type == "radio")
                    foreach (var r in JQ.Of("input[type=radio]").ToArray().Where(r => r.GetAttribute("name") == e.GetAttribute("name")))
                        r.Checked = false;
                e.Checked = on;
                node.Fire("change", new JQuery.Event(), true);
            }
        }

        public static void Tick(string selector, bool on = true) { Tick(JQ.Of(selector).Get(0), on); }

        /// <summary>Waits (polling, at most timeoutMs) until the condition holds, as work started by the page runs
        /// on the thread pool; answers whether it held.</summary>
        public static bool WaitFor(Func<bool> condition, int timeoutMs = 5000)
        {
            var sw = Stopwatch.StartNew();
            while (true)
            {
                lock (Node.Sync) if (condition()) return true;
                if (sw.ElapsedMilliseconds > timeoutMs) return false;
                Thread.Sleep(10);
            }
        }
    }
}
