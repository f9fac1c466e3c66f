/*
 * ASP.NET code-behind for the error page; Page_Load is empty, so the page runs no server code of
 * its own when it loads.
 */
using Website.MonitorDataService.Classes;
using System;
using System.IO.Ports;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Website
{
    public partial class Error : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
