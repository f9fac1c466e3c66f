// Stand-in for WebSharper's client HTML combinators (IntelliFactory.WebSharper.Html): pagelets that build nodes of
// the stand-in DOM (Dom.cs), attribute factories, the child operator -<, after-render callbacks and the click and
// change event bindings.
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using DomElement = IntelliFactory.WebSharper.Dom.Element;
using DomNode = IntelliFactory.WebSharper.Dom.Node;

namespace IntelliFactory.WebSharper
{
    public static class JavaScript
    {
        /// <summary>Marks code meant for the client only; here everything runs in .NET, so it does nothing.</summary>
        public static T ClientSide<T>() { return default(T); }
    }
}

namespace IntelliFactory.WebSharper.Core.Attributes
{
    /// <summary>Marks a server function that client code calls remotely; here it is called directly.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RemoteAttribute : Attribute { }
}

namespace IntelliFactory.WebSharper.Html.Events
{
    public class MouseEvent { }
}

namespace IntelliFactory.WebSharper.Html
{
    public interface IPagelet
    {
        DomNode Body { get; }
    }

    /// <summary>An attribute pagelet: appended to an element, it sets the attribute.</summary>
    public sealed class Attribute : IPagelet
    {
        internal readonly string name, value;
        internal Attribute(string name, string value) { this.name = name; this.value = value; }
        public DomNode Body { get { return null; } }
    }

    internal sealed class TextPagelet : IPagelet
    {
        readonly DomNode node;
        internal TextPagelet(string text) { node = new Dom.TextNode(text); }
        public DomNode Body { get { return node; } }
    }

    public class Element : IPagelet
    {
        readonly DomElement dom;
        public Element(DomElement dom) { this.dom = dom; }
        public DomElement Body { get { return dom; } }
        DomNode IPagelet.Body { get { return dom; } }
        public DomElement Dom { get { return dom; } }
        /// <summary>The inner HTML of the element.</summary>
        public string Html { get { return dom.InnerHtml; } }
        /// <summary>The current value of an input or textarea.</summary>
        public string Value { get { return dom.Value; } set { dom.Value = value; } }
    }

    public static class Default
    {
        public static IPagelet Id(string id) { return Attr.Id(id); }
        public static IPagelet HRef(string url) { return Attr.NewAttr("href", url); }

        public static class Tags
        {
            public static Element NewTag<T>(string tag, IEnumerable<T> children) where T : IPagelet
            {
                return Operators.op_MinusLess(new Element(new DomElement(tag)), children);
            }

            public static IPagelet Text(string text) { return new TextPagelet(text); }
        }

        public static class Attr
        {
            public static IPagelet NewAttr(string name, string value) { return new Attribute(name, value); }
            public static IPagelet Id(string v) { return NewAttr("id", v); }
            public static IPagelet For(string v) { return NewAttr("for", v); }
            public static IPagelet ReadOnly(string v) { return NewAttr("readonly", v); }
            public static IPagelet Value(string v) { return NewAttr("value", v); }
            public static IPagelet Style(string v) { return NewAttr("style", v); }
            public static IPagelet Target(string v) { return NewAttr("target", v); }
            public static IPagelet Type(string v) { return NewAttr("type", v); }
            public static IPagelet Name(string v) { return NewAttr("name", v); }
            public static IPagelet Class(string v) { return NewAttr("class", v); }
            public static IPagelet Src(string v) { return NewAttr("src", v); }
        }

        public static class HTML5
        {
            public static class Attr
            {
                /// <summary>Writes the attribute data-name.</summary>
                public static IPagelet Data(string name, string value) { return Default.Attr.NewAttr("data-" + name, value); }
            }
        }
    }

    public static class Operators
    {
        /// <summary>Appends attributes and children to the parent and returns it; the children keep their handlers.</summary>
        public static Element op_MinusLess<T>(Element parent, IEnumerable<T> children) where T : IPagelet
        {
            lock (DomNode.Sync)
            {
                foreach (var c in children)
                {
                    var a = c as Attribute;
                    if (a != null) parent.Dom.SetAttribute(a.name, a.value);
                    else parent.Dom.InsertBefore(c.Body, null);
                }
                return parent;
            }
        }

        /// <summary>Runs f once w is in the document (at once when it already is).</summary>
        public static void OnAfterRender<T>(FSharpFunc<T, Unit> f, T w) where T : IPagelet
        {
            lock (DomNode.Sync)
            {
                if (Browser.InDocument(w.Body)) f.Invoke(w);
                else w.Body.afterRender.Add(() => f.Invoke(w));
            }
        }
    }

    public static class EventsPervasives
    {
        /// <summary>The returned function binds f as the click handler of the element it is given.</summary>
        public static FSharpFunc<T, Unit> OnClick<T>(FSharpFunc<T, FSharpFunc<Events.MouseEvent, Unit>> f) where T : IPagelet
        {
            return FSharpFunc<T, Unit>.FromConverter(w =>
            {
                w.Body.On("click", e => { FSharpFunc<T, Events.MouseEvent>.InvokeFast(f, w, new Events.MouseEvent()); return true; });
                return null;
            });
        }

        /// <summary>The returned function binds f as the change handler of the element it is given (change bubbles
        /// up from the inputs inside it).</summary>
        public static FSharpFunc<T, Unit> OnChange<T>(FSharpFunc<T, Unit> f) where T : IPagelet
        {
            return FSharpFunc<T, Unit>.FromConverter(w =>
            {
                w.Body.On("change", e => { f.Invoke(w); return true; });
                return null;
            });
        }
    }
}
