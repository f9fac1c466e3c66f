/*
 * Reads the indexIntroduction column from the config table and puts it into the Lit literal.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace WebSite
{
    public partial class Company : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            SqlDataReader reader = wDAL.ReturnReader("indexIntroduction","config", "",0);
            // Only the first row returned is used.
            reader.Read();
            Lit.Text = reader["indexIntroduction"].ToString();
            reader.Close();
        }
    }
}
