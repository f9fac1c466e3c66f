/*
 * Edits the indexContact value of the config table through a hidden input named source. The first
 * request loads the stored value into it, and each postback writes the posted value to every
 * config row, because the update has no where clause.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace WebSite.admin
{
    public partial class ManagerLX : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Writes the hidden field's current value, HTML-encoded, ahead of the page output.
            Response.Write(Server.HtmlEncode(source.Value));
            // The reader is opened on both branches and closed below, which returns its connection
            // to wDAL's reusable state.
            SqlDataReader myr = wDAL.ReturnReader("indexContact", "config", "", 0);
            if (!this.Page.IsPostBack)
            {
                
                myr.Read();
                source.Value = myr["indexContact"].ToString();
            }
            else
            {
                string mystr = "update config set indexContact = @indexContact";
                wDAL.RunSQL(mystr, new SqlParameter("@indexContact", Request.Form["source"] ?? ""));
            }
            myr.Close();
        }
    }
}
