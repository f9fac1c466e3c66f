// Stand-in for WebSharper's server side as the apps use it: sitelet pages and content
// (IntelliFactory.WebSharper.Sitelets), server controls (IntelliFactory.WebSharper.Web) and the server HTML
// combinators (IntelliFactory.Html). Browser.Render lays a page out in the stand-in document.
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;
using DomElement = IntelliFactory.WebSharper.Dom.Element;
using DomNode = IntelliFactory.WebSharper.Dom.Node;

namespace IntelliFactory.Html
{
    public static class Html
    {
        internal interface INode { DomNode ToDom(); }
        internal interface IAttr { string Name { get; } string Value { get; } }

        public sealed class Attribute<T> : IAttr
        {
            public Attribute(string name, string value) { Name = name; Value = value; }
            public string Name { get; }
            public string Value { get; }
        }

        public sealed class Element<T> : INode
        {
            internal string tag, text;
            internal List<object> children = new List<object>();

            public static Element<T> NewTextContent(string text) { return new Element<T> { text = text }; }

            DomNode INode.ToDom()
            {
                if (tag == null) return new WebSharper.Dom.TextNode(text);
                var e = new DomElement(tag);
                foreach (var c in children)
                {
                    if (c is INode n) e.InsertBefore(n.ToDom(), null);
                    else if (c is WebSharper.Web.Control ctl) e.InsertBefore(ctl.Body.Body, null);
                    else if (c is IAttr a) e.SetAttribute(a.Name, a.Value);
                }
                return e;
            }
        }

        public static Element<T> NewElement<TChild, T>(string tag, IEnumerable<TChild> children)
        {
            var e = new Element<T> { tag = tag };
            e.children.AddRange(children.Cast<object>());
            return e;
        }

        public static Element<T> op_MinusLess<T, TChild>(Element<T> element, IEnumerable<TChild> children)
        {
            var e = new Element<T> { tag = element.tag, text = element.text, children = element.children.ToList() };
            e.children.AddRange(children.Cast<object>());
            return e;
        }

        internal static DomNode ToDom(object element) { return ((INode)element).ToDom(); }
    }
}

namespace IntelliFactory.WebSharper.Web
{
    /// <summary>A server control: its client body is rendered in its place.</summary>
    [System.Serializable]
    public abstract class Control
    {
        public abstract Html.IPagelet Body { get; }
    }
}

namespace IntelliFactory.WebSharper.Sitelets
{
    /// <summary>
    /// Context carries nothing here; WebSharper's gives the page function the request, links and
    /// resources.
    /// </summary>
    public sealed class Context<T> { }

    public sealed class Page
    {
        public Page(string doctype, FSharpOption<string> title, string renderer,
            IEnumerable<global::IntelliFactory.Html.Html.Element<Unit>> head,
            IEnumerable<global::IntelliFactory.Html.Html.Element<Web.Control>> body)
        {
            Doctype = doctype; Title = title; Renderer = renderer; Head = head.ToList(); Body = body.ToList();
        }

        public static Page Default
        {
            get
            {
                return new Page("<!DOCTYPE html>", null, "html5",
                    Enumerable.Empty<global::IntelliFactory.Html.Html.Element<Unit>>(),
                    Enumerable.Empty<global::IntelliFactory.Html.Html.Element<Web.Control>>());
            }
        }

        public string Doctype { get; }
        public FSharpOption<string> Title { get; }
        /// <summary>The name of the renderer (the stand-in has one, Browser.Render).</summary>
        public string Renderer { get; }
        public IList<global::IntelliFactory.Html.Html.Element<Unit>> Head { get; }
        public IList<global::IntelliFactory.Html.Html.Element<Web.Control>> Body { get; }
    }

    /// <summary>Content that answers a page for a request context.</summary>
    public sealed class Content<T>
    {
        readonly FSharpFunc<Context<T>, Page> page;
        Content(FSharpFunc<Context<T>, Page> page) { this.page = page; }
        public static Content<T> PageContent(FSharpFunc<Context<T>, Page> page) { return new Content<T>(page); }
        public Page GetPage(Context<T> context) { return page.Invoke(context); }
    }
}
