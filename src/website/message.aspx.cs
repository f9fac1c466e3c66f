/*
 * Saves a visitor message when the posted action field equals send. The six form fields go into
 * one new message row as parameters, and a script alert is then written to the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace WebSite
{
    public partial class message : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // This tests a posted field rather than IsPostBack, so any request without action=send
            // only renders the form.
            if (Request.Form["action"] == "send")
            {
                string title = Request.Form["title"];
                string qq = Request.Form["qq"];
                string name = Request.Form["name"];
                string phone = Request.Form["phone"];
                string Email = Request.Form["Email"];
                string content = Request.Form["content"];
                string mySql = "insert into message(title,qq,name,phone,Email,content) values(@title,@qq,@name,@phone,@Email,@content)";
                // Missing fields are stored as empty strings rather than NULL.
                wDAL.RunSQL(mySql,
                    new SqlParameter("@title", title ?? ""),
                    new SqlParameter("@qq", qq ?? ""),
                    new SqlParameter("@name", name ?? ""),
                    new SqlParameter("@phone", phone ?? ""),
                    new SqlParameter("@Email", Email ?? ""),
                    new SqlParameter("@content", content ?? ""));
                // The alert script goes out ahead of the page markup and only after the insert has
                // returned.
                Response.Write("<script>alert('提交成功！');</script>");
            }
        }
    }
}
