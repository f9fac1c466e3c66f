/*
 * Helper that, when action=edit, fills one TextBox with the className column of the row whose id
 * is in the query string.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace WebSite
{
    public class wBLL
    {
        public wBLL()
        {
        }

        /// <summary>
        /// fields must include className and Ctl must be a TextBox; otherwise the column lookup or
        /// the cast throws.
        /// </summary>
        public static void EditElement(HttpRequest Request,Control Ctl,string table,string fields)
        {
            string mystr;
            SqlDataReader myr;
            if (Request.QueryString["action"] == "edit")
            {
                mystr = "id=@id";
                string id = Request.QueryString["id"];
                myr = wDAL.ReturnReader(fields, table, mystr, 0, new SqlParameter("@id", id));
                if (myr.Read())
                {
                    ((TextBox)Ctl).Text = myr["className"].ToString();
                }
                myr.Close();
            }
        }

    }
}
