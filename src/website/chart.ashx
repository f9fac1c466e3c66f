<%@ WebHandler Language="C#" Class="Website.MonitorDataService.ChartHandler" %>

using System.Web;

namespace Website.MonitorDataService
{
    /// <summary>
    /// Serves a chart image that MonitorDataReteiever.GetImageURL cached under chart.ashx?ID=guid
    /// </summary>
    public class ChartHandler : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            byte[] image = context.Request.QueryString["ID"] == null ? null : HttpRuntime.Cache[context.Request.QueryString["ID"]] as byte[];
            if (image == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            context.Response.ContentType = "image/png";
            context.Response.BinaryWrite(image);
        }
    }
}
