/*
 * Holds two F# function objects that start the client pages. AfterRenderHandler takes a pagelet
 * and registers its Next function with OnAfterRender for that pagelet. Given AttachPagesHandler as
 * Next, that calls the Orders and Route page setup.
 */
using IntelliFactory.WebSharper.Html;
using Microsoft.FSharp.Core;

namespace Handlers
{
    internal static class AppStartup
    {
        [System.Serializable]
        internal class AttachPagesHandler : FSharpFunc<IPagelet, Unit>
        {
            internal AttachPagesHandler()
            {
            }

            public override Unit Invoke(IPagelet _arg1)
            {
                // Runs in this order: attach Orders, load orders, then attach Route.
                OrdersPage.Attach();
                OrdersPage.LoadOrders();
                RoutePage.Attach();
                // The F# Unit result is represented here by null.
                return null;
            }
        }

        [System.Serializable]
        internal class AfterRenderHandler : FSharpFunc<IPagelet, Unit>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<IPagelet, Unit> Next;

            internal AfterRenderHandler(FSharpFunc<IPagelet, Unit> next)
            {
                this.Next = next;
            }

            public override Unit Invoke(IPagelet w)
            {
                // Only registers Next with OnAfterRender for w; this call itself runs nothing.
                IntelliFactory.WebSharper.Html.Operators.OnAfterRender<IPagelet>(Next, w);
                return null;
            }
        }
    }
}
