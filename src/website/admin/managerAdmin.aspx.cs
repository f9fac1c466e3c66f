/*
 * Lists the admin table's ID, username and pwd in Repeater1. When action=del, it first deletes the
 * row whose ID is in the query string.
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
    public partial class ManagerAdmin : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            // The null check skips deletion when no ID is given. A non-numeric ID still parses to
            // 0 and runs "delete from admin where ID=0".
            if ((Request.QueryString["action"]=="del") && (Request.QueryString["ID"] != null))
            {
                int ID;
                int.TryParse(Request.QueryString["ID"], out ID);
                string DeleteSQL = "delete from admin where ID={0}";
                DeleteSQL = string.Format(DeleteSQL, ID);
                wDAL.RunSQL(DeleteSQL);
            }

            // The list is read after the delete, so the deleted row no longer appears.
            SqlDataReader reader = wDAL.ReturnReader("ID,username,pwd", "admin", "",0);
            Repeater1.DataSource = reader;
            Repeater1.DataBind();
            reader.Close();
        }
    }
}
