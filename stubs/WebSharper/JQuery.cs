// Stand-in for jQuery and jQuery Mobile as WebSharper binds them (IntelliFactory.WebSharper.JQuery,
// IntelliFactory.WebSharper.JQuery.Mobile): selections over the stand-in DOM (Dom.cs) with the small selector
// language the apps use (tag, #id, .class, [attr], [attr=value], :checked, :jqmData(key=value), descendants),
// and the page machinery: ChangePage makes a page active and fires its before-show then show handlers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.FSharp.Core;
using DomElement = IntelliFactory.WebSharper.Dom.Element;
using DomNode = IntelliFactory.WebSharper.Dom.Node;

namespace IntelliFactory.WebSharper.JQuery
{
    public class Event { }

    public class JQuery
    {
        readonly List<DomElement> items;

        JQuery(IEnumerable<DomElement> items) { this.items = items.Where(e => e != null).Distinct().ToList(); }

        /// <summary>The elements of the document matching the selector, in document order.</summary>
        public static JQuery Of(string selector)
        {
            lock (DomNode.Sync) return new JQuery(Browser.Document.Subtree().OfType<DomElement>().Where(e => Matches(e, selector)));
        }

        public static JQuery Of(DomNode node) { return new JQuery(new[] { node as DomElement }); }

        public int Length { get { return items.Count; } }

        public DomElement[] ToArray() { return items.ToArray(); }

        public DomElement Get(int i) { return i < items.Count ? items[i] : null; }

        /// <summary>The attribute of the first element, null when absent.</summary>
        public string Attr(string name) { return items.Count == 0 ? null : items[0].GetAttribute(name); }

        public JQuery Text(string text)
        {
            lock (DomNode.Sync) foreach (var e in items) e.ReplaceChildren(new[] { new Dom.TextNode(text) });
            return this;
        }

        public object Val() { return items.Count == 0 ? null : items[0].Value; }

        public JQuery Val(string v)
        {
            lock (DomNode.Sync) foreach (var e in items) e.Value = v;
            return this;
        }

        /// <summary>Replaces the content of each element by new nodes parsed from the markup.</summary>
        public JQuery Html(string html)
        {
            lock (DomNode.Sync) foreach (var e in items) e.ReplaceChildren(DomElement.Parse(html));
            return this;
        }

        public JQuery Children(string selector)
        {
            lock (DomNode.Sync) return new JQuery(items.SelectMany(e => e.children.OfType<DomElement>()).Where(e => Matches(e, selector)));
        }

        public JQuery Find(string selector)
        {
            lock (DomNode.Sync) return new JQuery(items.SelectMany(e => e.Subtree().Skip(1).OfType<DomElement>()).Where(e => Matches(e, selector)));
        }

        public JQuery Filter(string selector)
        {
            lock (DomNode.Sync) return new JQuery(items.Where(e => Matches(e, selector)));
        }

        /// <summary>Fires the event on each element; it bubbles to the ancestors.</summary>
        public JQuery Trigger(string evt)
        {
            foreach (var e in items) e.Fire(evt, new Event(), true);
            return this;
        }

        /// <summary>Puts the node in the place of the first element; answers the removed elements.</summary>
        public JQuery ReplaceWith(DomNode node)
        {
            lock (DomNode.Sync)
            {
                if (items.Count == 0 || items[0].parent == null) return this;
                var old = items[0];
                old.parent.InsertBefore(node, old);
                old.Detach();
                return this;
            }
        }

        /// <summary>Binds f to each space-separated event; f answering false stops the bubbling.</summary>
        public JQuery On(string events, FSharpFunc<object, bool> f)
        {
            foreach (var e in items)
                foreach (var name in events.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    e.On(name, arg => f.Invoke(arg));
            return this;
        }

        /// <summary>Sets one property of each element's style attribute.</summary>
        public JQuery Css(string name, string value)
        {
            lock (DomNode.Sync)
                foreach (var e in items)
                {
                    var parts = (e.GetAttribute("style") ?? "").Split(';').Select(p => p.Trim())
                        .Where(p => p.Length > 0 && !p.StartsWith(name + ":", StringComparison.OrdinalIgnoreCase)).ToList();
                    parts.Add(name + ":" + value);
                    e.SetAttribute("style", string.Join("; ", parts));
                }
            return this;
        }

        /// <summary>Brings each CSS property named by a public property of props to its value; the stand-in has no
        /// frames to draw, so the end state is set at once.</summary>
        public JQuery Animate(object props, int ms)
        {
            foreach (var p in props.GetType().GetProperties())
                Css(p.Name, Convert.ToString(p.GetValue(props), CultureInfo.InvariantCulture));
            return this;
        }

        static readonly Regex part = new Regex(@"^(?:(?<tag>[\w*-]+)|#(?<id>[\w-]*)|\.(?<cls>[\w-]+)|\[(?<an>[\w-]+)(?:=[""']?(?<av>[^\]""']*)[""']?)?\]|:jqmData\((?<jn>[\w-]+)=(?<jv>[^)]*)\)|:(?<ps>checked))");

        /// <summary>True when the element matches the selector (compounds separated by spaces are descendants).</summary>
        internal static bool Matches(DomElement e, string selector)
        {
            if (string.IsNullOrWhiteSpace(selector)) return true;
            var compounds = selector.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (!MatchesCompound(e, compounds[compounds.Length - 1])) return false;
            int k = compounds.Length - 2;
            for (var a = e.parent; a != null && k >= 0; a = a.parent)
                if (MatchesCompound(a, compounds[k])) k--;
            return k < 0;
        }

        static bool MatchesCompound(DomElement e, string c)
        {
            for (int i = 0; i < c.Length; )
            {
                var m = part.Match(c.Substring(i));
                if (!m.Success) return false;
                var g = m.Groups;
                if (g["tag"].Success && g["tag"].Value != "*" && !string.Equals(e.TagName, g["tag"].Value, StringComparison.OrdinalIgnoreCase)) return false;
                if (g["id"].Success && (g["id"].Value.Length == 0 || e.GetAttribute("id") != g["id"].Value)) return false;
                if (g["cls"].Success && !(e.GetAttribute("class") ?? "").Split(' ').Contains(g["cls"].Value)) return false;
                if (g["an"].Success && (e.GetAttribute(g["an"].Value) == null || g["av"].Success && e.GetAttribute(g["an"].Value) != g["av"].Value)) return false;
                if (g["jn"].Success && e.GetAttribute("data-" + g["jn"].Value) != g["jv"].Value) return false;
                if (g["ps"].Success && !e.Checked) return false;
                i += m.Length;
            }
            return true;
        }
    }
}

namespace IntelliFactory.WebSharper.JQuery.Mobile
{
    using JQ = global::IntelliFactory.WebSharper.JQuery.JQuery;

    public class PageShowEvent { }

    public class ChangePageConfig
    {
        public string Transition { get; set; }
        public bool Reverse { get; set; }
    }

    public class Mobile
    {
        static Mobile instance = new Mobile();

        /// <summary>Turns jQuery Mobile on for the document.</summary>
        public static void Use() { Browser.MobileUsed = true; }

        public static Mobile Instance { get { return instance; } }

        internal static void Reset() { instance = new Mobile(); }

        public bool PushStateEnabled { get; set; }

        public JQ ActivePage { get; private set; } = JQ.Of((DomNode)null);

        /// <summary>The configuration of the last page change (null: the default transition).</summary>
        public ChangePageConfig LastTransition { get; private set; }

        public void ChangePage(JQ page) { ChangePage(page, null); }

        /// <summary>Makes the first element of page the active page and fires its before-show then show handlers.</summary>
        public void ChangePage(JQ page, ChangePageConfig config)
        {
            var target = page.Get(0);
            if (target == null) return;
            lock (DomNode.Sync)
            {
                ActivePage = JQ.Of(target);
                LastTransition = config;
                JQuery.Page(ActivePage);
                target.Fire("pagebeforeshow", new PageShowEvent(), false);
                target.Fire("pageshow", new PageShowEvent(), false);
            }
        }
    }

    public static class JQuery
    {
        /// <summary>Enhances the element as a page; its create handlers run the first time.</summary>
        public static JQ Page(JQ target)
        {
            lock (DomNode.Sync)
                foreach (var e in target.ToArray())
                    if (e.GetAttribute("data-jqm-page") == null)
                    {
                        e.SetAttribute("data-jqm-page", "created");
                        e.Fire("pagecreate", new Event(), false);
                    }
            return target;
        }
    }

    /// <summary>A page event: binds handlers on a node, even one not yet in the document.</summary>
    public sealed class PageEvent<E>
    {
        readonly string name;
        internal PageEvent(string name) { this.name = name; }
        public void On(JQ target, FSharpFunc<E, Unit> f)
        {
            foreach (var e in target.ToArray()) e.On(name, arg => { f.Invoke((E)arg); return true; });
        }
    }

    public static class Page
    {
        public static PageEvent<PageShowEvent> Show { get; } = new PageEvent<PageShowEvent>("pageshow");
        public static PageEvent<PageShowEvent> BeforeShow { get; } = new PageEvent<PageShowEvent>("pagebeforeshow");
        public static PageEvent<Event> Create { get; } = new PageEvent<Event>("pagecreate");
    }

    /// <summary>Widget enhancement is presentation only: the stand-in marks the elements as enhanced.</summary>
    public static class ListView
    {
        public static void Init(JQ target) { foreach (var e in target.ToArray()) e.SetAttribute("data-jqm-listview", "true"); }
    }

    public static class CheckBoxRadio
    {
        public static void Init(JQ target) { foreach (var e in target.ToArray()) e.SetAttribute("data-jqm-checkboxradio", "true"); }
    }

    /// <summary>A popup is open while it has the class ui-popup-active.</summary>
    public static class Popup
    {
        public static void Open(JQ target) { SetOpen(target, true); }

        public static void Close(JQ target) { SetOpen(target, false); }

        static void SetOpen(JQ target, bool open)
        {
            lock (DomNode.Sync)
                foreach (var e in target.ToArray())
                {
                    var cls = (e.GetAttribute("class") ?? "").Split(' ').Where(c => c.Length > 0 && c != "ui-popup-active").ToList();
                    if (open) cls.Add("ui-popup-active");
                    e.SetAttribute("class", string.Join(" ", cls));
                }
        }
    }
}
