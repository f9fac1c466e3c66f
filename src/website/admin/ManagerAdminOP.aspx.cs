/*
 * Add-or-edit form for the admin table, chosen by the action query-string value. On the first
 * request with action=edit, Page_Load fills the username and password boxes from the row whose id
 * matches the query string. Button1_Click then updates that row, and any other action inserts a
 * new one. The postback URL must still carry the same action and id, because the click handler
 * reads them from the query string again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using WebSite;

namespace WebSite.admin
{
    public partial class ManagerAdminOP : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Filling only on the first request stops the typed values from being replaced before
            // Button1_Click reads them, since Page_Load runs before the click event.
            if(!this.Page.IsPostBack)
            {
                if(Request.QueryString["action"]=="edit")
                {
                    string mystr;
                    SqlDataReader myr;
                    mystr = "id=@id";
                    string id = Request.QueryString["id"];
                    myr = wDAL.ReturnReader("ID,username,pwd", "admin", mystr, 0, new SqlParameter("@id", id));
                    if (myr.Read())
                    {
                        txtUserName.Text = myr["username"].ToString();
                        txtPwd.Text = myr["pwd"].ToString();
                    }
                    myr.Close();
                }
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            string mystr;
            if (Request.QueryString["action"] == "edit")
            {
                mystr = "update admin set username=@username,pwd=@pwd where id=@id";
                string id = Request.QueryString["id"];
                // Single quotes are stripped before saving, so a name typed as O'Neil is stored as
                // ONeil.
                string username = txtUserName.Text.Replace("'","");
                string pwd = txtPwd.Text.Replace("'","");
                wDAL.RunSQL(mystr, new SqlParameter("@username", username), new SqlParameter("@pwd", pwd), new SqlParameter("@id", id));
            }
            else//添加事件
            {
                mystr = "insert into admin(username,pwd) values(@username,@pwd)";
                string username = txtUserName.Text.Replace("'", "");
                string pwd = txtPwd.Text.Replace("'", "");
                wDAL.RunSQL(mystr, new SqlParameter("@username", username), new SqlParameter("@pwd", pwd));
            }
        }
    }
}
