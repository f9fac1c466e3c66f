/*
 * On the first request with an ID, fills seven text boxes with one message row: title, name, QQ,
 * email, phone, content and pubTime. Button1 only returns to ManagerMSG.aspx.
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
    public partial class ManagerMSGOP : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // The check uses "ID" and the parse uses "id". QueryString lookups ignore case, so
                // both read the same parameter.
                if (Request.QueryString["ID"] != null)
                {
                    string SQLstr = "id={0}";
                    int id;
                    // A non-numeric id becomes 0, which gives the filter "id=0".
                    int.TryParse(Request.QueryString["id"], out id);

                    SQLstr = string.Format(SQLstr, id);
                    SqlDataReader reader = wDAL.ReturnReader("*", "message", SQLstr, 0);
                    if (reader.Read())
                    {
                        txtTitle.Text = reader["title"].ToString();
                        txtName.Text = reader["Name"].ToString();
                        txtQQ.Text = reader["QQ"].ToString();
                        txtMail.Text = reader["Email"].ToString();
                        txtPhone.Text = reader["phone"].ToString();
                        txtContent.Text = reader["content"].ToString();
                        txtTime.Text = reader["pubTime"].ToString();
                    }
                    reader.Close();
                }
            }

        }
        /// <summary>
        /// The text box contents are never written back; this only navigates.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            Response.Redirect("ManagerMSG.aspx");

        }
    }
}
