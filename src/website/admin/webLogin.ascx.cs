/*
 * Stops any page that hosts this control unless Session["Login"] is set. Otherwise it writes a
 * script that shows an alert and goes back, then ends the response during Init.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebSite.admin
{
    public partial class webLogin : System.Web.UI.UserControl
    {
        protected void Page_Init(object sender, EventArgs e)
        {
            if ((Session["Login"]==null)||(Session["Login"]==""))
            {
                Response.Write("<script>alert('请登录');history.back();</script>");
                // Ending the response here stops the page before its Load handlers run.
                Response.End();
            }
        }
    }
}
