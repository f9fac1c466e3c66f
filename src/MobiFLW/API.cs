using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using IntelliFactory.WebSharper.Core.Attributes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

/// <summary>
/// The server functions of the app over its own order store, the data file orders.json shipped
/// beside the program: each order has its store key, id, address, coordinates, filled state and items.
/// </summary>
[CompilationMapping(SourceConstructFlags.Module)]
public static class API
{
    [Serializable]
    public sealed class OrderItem
    {
        public OrderItem(string fileName, string name, int quantity)
        {
            fileNameValue = fileName;
            nameValue = name;
            quantityValue = quantity;
        }

        /// <summary>The picture's file name under flowers2/.</summary>
        public string fileNameValue { get; }
        public string nameValue { get; }
        public int quantityValue { get; }
    }

    [Serializable]
    public sealed class Order
    {
        public Order(string orderId, string addr, IEnumerable<OrderItem> items)
        {
            orderIdValue = orderId;
            addrValue = addr;
            itemsValue = items;
        }

        public string orderIdValue { get; }
        public string addrValue { get; }
        public IEnumerable<OrderItem> itemsValue { get; }
    }

    [Serializable]
    public sealed class RoutePoint
    {
        public RoutePoint(string addr, double lat, double lon)
        {
            addrValue = addr;
            latValue = lat;
            lonValue = lon;
        }

        public string addrValue { get; }
        public double latValue { get; }
        public double lonValue { get; }
    }

    private static JsonElement[] Store()
    {
        using (JsonDocument doc = JsonDocument.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "orders.json"))))
        {
            return doc.RootElement.EnumerateArray().Select(o => o.Clone()).ToArray();
        }
    }

    private static string Text(JsonElement o, string name)
    {
        return o.GetProperty(name).GetString();
    }

    private static FSharpAsync<T> Answer<T>(Func<T> f)
    {
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(FSharpFunc<Unit, FSharpAsync<T>>.FromConverter(_ => ExtraTopLevelOperators.DefaultAsyncBuilder.Return(f())));
    }

    /// <summary>
    /// The orders of the store key that are not filled yet, in the order of the file.
    /// </summary>
    [Remote]
    public static FSharpAsync<FSharpList<Order>> unfilledOrders(string key)
    {
        return Answer(() => ListModule.OfSeq(
            from o in Store()
            where Text(o, "key") == key && !o.GetProperty("filled").GetBoolean()
            select new Order(Text(o, "orderId"), Text(o, "addr"),
                o.GetProperty("items").EnumerateArray().Select(i => new OrderItem(Text(i, "fileName"), Text(i, "name"), i.GetProperty("quantity").GetInt32())).ToArray())));
    }

    /// <summary>
    /// One route point per given order id, at the order's address; unknown ids give none.
    /// </summary>
    [Remote]
    public static FSharpAsync<FSharpList<RoutePoint>> getCoordinates(string[] orderIds)
    {
        return Answer(() =>
        {
            JsonElement[] store = Store();
            return ListModule.OfSeq(
                from id in orderIds
                from o in store
                where Text(o, "orderId") == id
                select new RoutePoint(Text(o, "addr"), o.GetProperty("lat").GetDouble(), o.GetProperty("lon").GetDouble()));
        });
    }
}
