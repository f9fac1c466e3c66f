// Stand-in for WebSharper's browser DOM (IntelliFactory.WebSharper.Dom): an element tree held in .NET memory,
// with attributes, children, input values, checked state and event handlers per node, HTML output and a small
// HTML fragment parser. One lock (Node.Sync) guards the whole tree, as the browser's single script thread would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace IntelliFactory.WebSharper.Dom
{
    public class Node
    {
        /// <summary>The lock every tree operation takes: workflows run on the thread pool.</summary>
        public static readonly object Sync = new object();

        internal Element parent;
        internal readonly List<Node> children = new List<Node>();
        internal readonly List<KeyValuePair<string, Func<object, bool>>> handlers = new List<KeyValuePair<string, Func<object, bool>>>();
        internal readonly List<Action> afterRender = new List<Action>();

        public Element ParentNode { get { lock (Sync) return parent; } }

        public Node[] ChildNodes { get { lock (Sync) return children.ToArray(); } }

        /// <summary>Inserts newChild before refChild (appends when refChild is null), moving it from its old place.</summary>
        public Node InsertBefore(Node newChild, Node refChild)
        {
            lock (Sync)
            {
                newChild.Detach();
                int i = refChild == null ? children.Count : children.IndexOf(refChild);
                // A refChild that is not a child of this node makes the new node go to the end
                // here, while the DOM throws a NotFoundError.
                children.Insert(i < 0 ? children.Count : i, newChild);
                newChild.parent = (Element)this;
                return newChild;
            }
        }

        internal void Detach()
        {
            if (parent != null) parent.children.Remove(this);
            parent = null;
        }

        internal void ReplaceChildren(IEnumerable<Node> nodes)
        {
            foreach (var c in children) c.parent = null;
            children.Clear();
            foreach (var n in nodes.ToList()) InsertBefore(n, null);
        }

        public virtual string TextContent
        {
            get { lock (Sync) return string.Concat(children.Select(c => c.TextContent)); }
        }

        public string OuterHtml
        {
            get { lock (Sync) { var sb = new StringBuilder(); Write(sb); return sb.ToString(); } }
        }

        public string InnerHtml
        {
            get { lock (Sync) { var sb = new StringBuilder(); foreach (var c in children) c.Write(sb); return sb.ToString(); } }
        }

        internal virtual void Write(StringBuilder sb) { }

        /// <summary>Nodes of this subtree in document order, this one first.</summary>
        internal IEnumerable<Node> Subtree()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var d in c.Subtree()) yield return d;
        }

        internal void On(string evt, Func<object, bool> h)
        {
            lock (Sync) handlers.Add(new KeyValuePair<string, Func<object, bool>>(evt, h));
        }

        /// <summary>Runs the handlers of evt on this node (and its ancestors when it bubbles), in registration
        /// order; a handler answering false stops the bubbling.</summary>
        internal void Fire(string evt, object arg, bool bubbles)
        {
            lock (Sync)
            {
                for (Node n = this; n != null; n = bubbles ? n.parent : null)
                {
                    bool go = true;
                    foreach (var h in n.handlers.Where(h => h.Key == evt).ToList())
                        go &= h.Value(arg);
                    if (!go) break;
                }
            }
        }
    }

    public class TextNode : Node
    {
        internal string data;
        public TextNode(string data) { this.data = data ?? ""; }
        public override string TextContent { get { return data; } }
        /// <summary>
        /// HtmlEncode also escapes quote marks in text, so the output can differ from a browser's
        /// serialization of a text node.
        /// </summary>
        internal override void Write(StringBuilder sb) { sb.Append(WebUtility.HtmlEncode(data)); }
    }

    public class Element : Node
    {
        /// <summary>
        /// Only these six tags are written and parsed without content here; a browser also treats
        /// area, base, col, embed, source, track and wbr as void.
        /// </summary>
        static readonly HashSet<string> voids = new HashSet<string> { "input", "img", "br", "hr", "meta", "link" };
        internal readonly List<KeyValuePair<string, string>> attributes = new List<KeyValuePair<string, string>>();
        internal string value;
        internal bool? isChecked;

        public Element(string tagName) { TagName = tagName.ToLowerInvariant(); }

        /// <summary>
        /// The tag name is kept in lower case here, while the DOM gives HTML element tag names in
        /// upper case, such as DIV.
        /// </summary>
        public string TagName { get; private set; }

        public string GetAttribute(string name)
        {
            lock (Sync) return attributes.Where(a => a.Key == name).Select(a => a.Value).FirstOrDefault();
        }

        public void SetAttribute(string name, string value)
        {
            lock (Sync)
            {
                int i = attributes.FindIndex(a => a.Key == name);
                var kv = new KeyValuePair<string, string>(name, value ?? "");
                if (i < 0) attributes.Add(kv); else attributes[i] = kv;
            }
        }

        /// <summary>The current value of an input or textarea (the value attribute or text until changed).</summary>
        public string Value
        {
            get { lock (Sync) return value ?? (TagName == "textarea" ? TextContent : GetAttribute("value") ?? (TagName == "input" && (Type == "radio" || Type == "checkbox") ? "on" : "")); }
            set { lock (Sync) this.value = value ?? ""; }
        }

        /// <summary>The checked state of a radio or checkbox (the checked attribute until changed).</summary>
        public bool Checked
        {
            get { lock (Sync) return isChecked ?? GetAttribute("checked") != null; }
            // Checking a radio here leaves the other radios of its group checked, unlike a
            // browser, which unchecks them.
            set { lock (Sync) isChecked = value; }
        }

        internal string Type { get { return (GetAttribute("type") ?? "").ToLowerInvariant(); } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('<').Append(TagName);
            foreach (var a in attributes)
                sb.Append(' ').Append(a.Key).Append("=\"").Append(WebUtility.HtmlEncode(a.Value)).Append('"');
            sb.Append('>');
            if (voids.Contains(TagName)) return;
            foreach (var c in children) c.Write(sb);
            sb.Append("</").Append(TagName).Append('>');
        }

        /// <summary>Parses an HTML fragment into new nodes (the inverse of InnerHtml).</summary>
        public static List<Node> Parse(string html)
        {
            var root = new Element("div");
            Element cur = root;
            int i = 0;
            html = html ?? "";
            // Script and style content is parsed as markup here, whereas a browser's parser reads
            // it as raw text.
            while (i < html.Length)
            {
                if (html[i] != '<')
                {
                    int j = html.IndexOf('<', i);
                    if (j < 0) j = html.Length;
                    cur.InsertBefore(new TextNode(WebUtility.HtmlDecode(html.Substring(i, j - i))), null);
                    i = j;
                }
                else if (html.StartsWith("<!--", StringComparison.Ordinal))
                {
                    int j = html.IndexOf("-->", i, StringComparison.Ordinal);
                    i = j < 0 ? html.Length : j + 3;
                }
                else if (i + 1 < html.Length && (html[i + 1] == '/' || html[i + 1] == '!'))
                {
                    int j = html.IndexOf('>', i);
                    if (j < 0) j = html.Length;
                    string name = html.Substring(i + 2, j - i - 2).Trim().ToLowerInvariant();
                    for (Element e = cur; e != root; e = e.parent)
                        if (html[i + 1] == '/' && e.TagName == name) { cur = e.parent; break; }
                    i = j + 1;
                }
                else
                {
                    i++;
                    int s = i;
                    while (i < html.Length && !char.IsWhiteSpace(html[i]) && html[i] != '>' && html[i] != '/') i++;
                    var el = new Element(html.Substring(s, i - s));
                    bool selfClosed = false;
                    while (i < html.Length && html[i] != '>')
                    {
                        if (html[i] == '/') { selfClosed = true; i++; continue; }
                        if (char.IsWhiteSpace(html[i])) { i++; continue; }
                        s = i;
                        while (i < html.Length && html[i] != '=' && html[i] != '>' && html[i] != '/' && !char.IsWhiteSpace(html[i])) i++;
                        string name = html.Substring(s, i - s), val = "";
                        if (i < html.Length && html[i] == '=')
                        {
                            i++;
                            char q = i < html.Length ? html[i] : ' ';
                            if (q == '"' || q == '\'')
                            {
                                int j = html.IndexOf(q, i + 1);
                                if (j < 0) j = html.Length;
                                val = html.Substring(i + 1, j - i - 1);
                                i = j + 1;
                            }
                            else
                            {
                                s = i;
                                while (i < html.Length && html[i] != '>' && !char.IsWhiteSpace(html[i])) i++;
                                val = html.Substring(s, i - s);
                            }
                        }
                        // Attribute names keep their case and a repeated name ends with its last
                        // value; a browser's parser lowercases names and keeps the first of a
                        // repeated attribute.
                        el.SetAttribute(name, WebUtility.HtmlDecode(val));
                    }
                    i++;
                    cur.InsertBefore(el, null);
                    if (!selfClosed && !voids.Contains(el.TagName)) cur = el;
                }
            }
            var nodes = root.children.ToList();
            foreach (var n in nodes) n.parent = null;
            return nodes;
        }
    }
}
