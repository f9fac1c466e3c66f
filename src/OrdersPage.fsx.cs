/*
 * Builds the markup for the orders list as a jQuery Mobile listview. CreateList makes a ul with
 * data-role and data-theme attributes. Each order adds a header row with a checkbox and the
 * order's address, then one row per item with its picture, name and quantity bubble. The rows of
 * one order share a background colour, and the colour alternates from order to order.
 * DataAttributes builds data-* attributes from a name and a value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IntelliFactory.WebSharper.Html;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using HtmlOperators = IntelliFactory.WebSharper.Html.Operators;

public static partial class OrdersPage
{
    [ReflectedDefinition]
    public static class OrderView
    {
        /// <summary>
        /// Built once and shared. It derives from OptimizedClosures, so InvokeFast can pass both
        /// arguments in one call without making a partly applied closure.
        /// </summary>
        private static readonly FSharpFunc<string, FSharpFunc<string, IPagelet>> dataAttributeFactory = new DataAttributeFactory();

        public static FSharpFunc<string, FSharpFunc<string, IPagelet>> DataAttributes
        {
            get
            {
                return dataAttributeFactory;
            }
        }

        public static Element OrderHeader(API.Order order, string bg)
        {
            Element item = Default.Tags.NewTag<IPagelet>("li", new IPagelet[] { Default.Attr.Style("background:" + bg) });
            Element label = Default.Tags.NewTag<IPagelet>("label", new IPagelet[] { FSharpFunc<string, string>.InvokeFast(DataAttributes, "corners", "false") });
            // The order id sits on the checkbox as a plain order_id attribute, not as a data-*
            // attribute.
            Element checkbox = Default.Tags.NewTag<IPagelet>("input", new IPagelet[] { Default.Attr.Type("checkbox"), Default.Attr.NewAttr("order_id", order.orderIdValue) });
            return HtmlOperators.op_MinusLess<Element>(item, new Element[]
            {
                HtmlOperators.op_MinusLess<IPagelet>(label, new IPagelet[] { checkbox, Default.Tags.Text(order.addrValue) })
            });
        }

        /// <summary>
        /// This is a lazy iterator, so rows are built only as the sequence is read; an order with
        /// no items gives no rows.
        /// </summary>
        public static IEnumerable<Element> OrderItems(API.Order order, string bg)
        {
            foreach (API.OrderItem oi in order.itemsValue)
            {
                Element row = Default.Tags.NewTag<IPagelet>("li", new IPagelet[] { Default.Attr.Style("background:" + bg) });
                Element picture = Default.Tags.NewTag<IPagelet>("img", new IPagelet[] { Default.Attr.Src("flowers2/" + oi.fileNameValue) });
                Element title = Default.Tags.NewTag<Element>("span", new Element[]
                {
                    Default.Tags.NewTag<IPagelet>("strong", new IPagelet[] { Default.Tags.Text(oi.nameValue) })
                });
                // ui-li-count is the jQuery Mobile class that puts the number in a count bubble at
                // the right of the row.
                Element count = Default.Tags.NewTag<IPagelet>("span", new IPagelet[] { Default.Attr.Class("ui-li-count") });
                // Invariant culture makes the quantity text the same under every locale.
                string quantity = oi.quantityValue.ToString(CultureInfo.InvariantCulture);
                yield return HtmlOperators.op_MinusLess<Element>(row, new Element[]
                {
                    picture,
                    title,
                    HtmlOperators.op_MinusLess<IPagelet>(count, new IPagelet[] { Default.Tags.Text(quantity) })
                });
            }
        }

        public static Element CreateList(FSharpList<API.Order> orders)
        {
            Element list = Default.Tags.NewTag<IPagelet>("ul", new IPagelet[]
            {
                FSharpFunc<string, string>.InvokeFast(DataAttributes, "role", "listview"),
                FSharpFunc<string, string>.InvokeFast(DataAttributes, "theme", "d")
            });
            string[] backgrounds = { "#B5DAFF", "#FFDAB4" };
            // MapIndexed pairs each order with its zero-based position, and SelectMany flattens
            // each header and its items into one sequence. For example, order A with 2 items gets
            // index 0 and colour #B5DAFF, and order B with 1 item gets index 1 and #FFDAB4, which
            // gives 5 rows in all; a third order would use #B5DAFF again.
            IEnumerable<Element> rows = ListModule.MapIndexed<API.Order, Tuple<int, API.Order>>(new IndexedOrderMapper(), orders).SelectMany(indexedOrder =>
            {
                API.Order ord = indexedOrder.Item2;
                int i = indexedOrder.Item1;
                string bg = backgrounds[i % 2];
                return new[] { OrderHeader(ord, bg) }.Concat(OrderItems(ord, bg));
            });
            // An empty order list gives an empty ul.
            return HtmlOperators.op_MinusLess<Element>(list, rows);
        }

        [Serializable]
        internal class DataAttributeFactory : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<string, string, IPagelet>
        {
            internal DataAttributeFactory()
            {
            }

            /// <summary>
            /// For example, ("role", "listview") gives data-role="listview".
            /// </summary>
            public override IPagelet Invoke(string name, string value)
            {
                return Default.HTML5.Attr.Data(name, value);
            }
        }

        [Serializable]
        internal class IndexedOrderMapper : Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<int, API.Order, Tuple<int, API.Order>>
        {
            internal IndexedOrderMapper()
            {
            }

            public override Tuple<int, API.Order> Invoke(int i, API.Order o)
            {
                return new Tuple<int, API.Order>(i, o);
            }
        }
    }
}
