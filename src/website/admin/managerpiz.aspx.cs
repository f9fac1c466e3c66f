/*
 * Adds a picture record. The first request fills DropDownList1 with pictureClass names, using ID
 * as each item's value. A postback inserts a picture row with the chosen class, the posted title
 * and path, and orders set to 0.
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
    public partial class ManagerPicAdd : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                SqlDataReader reader = wDAL.ReturnReader("ID,className", "pictureClass", "", 0);
                DropDownList1.DataTextField = "className";
                DropDownList1.DataValueField = "ID";
                DropDownList1.DataSource = reader;
                DropDownList1.DataBind();
                reader.Close();
            }
            else
            {
                string title, path;
                int cls;
                title = Request.Form["title"];
                path = Request.Form["path"];
                // An unparsable class value leaves cls at 0.
                int.TryParse(Request.Form["DropDownList1"], out cls);
                // Only an empty path skips the insert. A missing field is null, passes this test,
                // and is stored as empty text through ?? "".
                if (path != "")
                {
                    string sql = "insert into picture(pictureClass_ID,title,path,orders) values({0},'{1}','{2}',0)";
                    // Quotes are doubled, so the title and path are stored with their quotes
                    // intact.
                    sql = string.Format(sql, cls, (title ?? "").Replace("'", "''"), (path ?? "").Replace("'", "''"));
                    wDAL.RunSQL(sql);
                }
            }
        }
    }
}
