/*
 * Handles admin login on postback. It looks for an admin row whose username and pwd equal the
 * posted values. Single quotes are doubled, and a missing field counts as empty text. A match sets
 * Session["Login"] to "loginOK", sets the session timeout to 10 minutes and redirects to
 * main.html. Otherwise an alert script is written.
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
    public partial class index : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string username = "";
            string pwd = "";
            string SQLstr="";
            if (this.Page.IsPostBack)
            {
                username = Request.Form["username"];
                pwd = Request.Form["pwd"];

                SQLstr = "username='{0}' and pwd='{1}'";
                SQLstr = string.Format(SQLstr, (username ?? "").Replace("'", "''"), (pwd ?? "").Replace("'", "''"));
                SqlDataReader reader=wDAL.ReturnReader("*","admin",SQLstr,1);

                // HasRows is tested without calling Read, so only whether any row matched matters.
                if (reader.HasRows)
                {
                    Session["Login"] = "loginOK";
                    Session.Timeout = 10;
                    // The reader is closed before Response.Redirect, because Redirect ends the
                    // response and any lines after it would not run.
                    reader.Close();
                    reader.Dispose();
                    Response.Redirect("main.html");
                }
                else
                {
                    Response.Write("<script>alert('用户名或密码错误!');</script>");
                    reader.Close();
                    reader.Dispose();
                }
            }
        }
    }
}
