/*
 * Add-or-edit form for news items, chosen by the action query-string value. On the first request
 * with action=edit, Page_Load copies the title and content of the row whose id matches the query
 * string into the text boxes. Button1_Click then updates that row or inserts a new one. Both
 * branches set pubTime to the server's current local time, so editing an item also moves its
 * publication time.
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
    public partial class ManagerNewsOP : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Loading only on the first request keeps the posted text from being replaced before
            // Button1_Click reads it.
            if (!this.Page.IsPostBack)
            {
                if (Request.QueryString["action"] == "edit")
                {
                    string mystr;
                    SqlDataReader myr;
                    mystr = "id=@id";
                    string id = Request.QueryString["id"];
                    myr = wDAL.ReturnReader("ID,title,content", "News", mystr, 0, new SqlParameter("@id", id));
                    if (myr.Read())
                    {
                        txtTitle.Text = myr["title"].ToString();
                        txtContent.Text = myr["content"].ToString();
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
                mystr = "update news set title=@title,content=@content,pubTime=@pubTime where id=@id";
                string id = Request.QueryString["id"];
                // Single quotes are removed from title and content before saving, so It's is
                // stored as Its.
                string title = txtTitle.Text.Replace("'", "");
                string content = txtContent.Text.Replace("'", "");
                wDAL.RunSQL(mystr,
                    new SqlParameter("@title", title),
                    new SqlParameter("@content", content),
                    new SqlParameter("@pubTime", System.DateTime.Now),
                    new SqlParameter("@id", id));
            }
            else//添加事件
            {
                mystr = "insert into news(title,content,pubTime) values(@title,@content,@pubTime)";
                string title = txtTitle.Text.Replace("'", "");
                string content = txtContent.Text.Replace("'", "");
                wDAL.RunSQL(mystr,
                    new SqlParameter("@title", title),
                    new SqlParameter("@content", content),
                    new SqlParameter("@pubTime", System.DateTime.Now));
            }
        }
    }
}
