/*
 * Keeps config.indexIntroduction in the hidden input source. The first request loads the stored
 * text into it, and each postback saves the posted value. On every request, source.Value is
 * HTML-encoded and written out first.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace WebSite.admin
{
    public partial class ManagerJJ : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Write(Server.HtmlEncode(source.Value));
            SqlDataReader reader = wDAL.ReturnReader("indexIntroduction", "config", "", 0);


            if (!this.Page.IsPostBack)
            {
                reader.Read();

                source.Value = reader["indexIntroduction"].ToString();
            }
            else
            {
                string SQLstr = "update config set indexIntroduction = '{0}'";
                // Quotes are doubled, so O'Neil becomes O''Neil in the statement and is stored as
                // O'Neil. A missing field saves empty text.
                SQLstr = string.Format(SQLstr, (Request.Form["source"] ?? "").Replace("'", "''"));
                wDAL.RunSQL(SQLstr);
            }
            reader.Close();

        }
    }
}
