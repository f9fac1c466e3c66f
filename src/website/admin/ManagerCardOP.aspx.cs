/*
 * Edits or adds a card. With action=edit, the first load fills both text boxes from the row with
 * the given id, and Button1_Click writes them back as an update. Any other action makes the button
 * insert a new row. Both save paths remove single quotes from the text and set pubTime to the
 * current time.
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
    public partial class ManagerCardOP : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Filling only on the first request keeps a postback from overwriting what the user
            // typed with the stored values.
            if (!this.Page.IsPostBack)
            {
                if (Request.QueryString["action"] == "edit")
                {
                    string SQLstr = "id={0}";
                    int id;
                    int.TryParse(Request.QueryString["id"], out id);

                    SQLstr = string.Format(SQLstr, id);
                    SqlDataReader reader = wDAL.ReturnReader("ID,title,content", "card", SQLstr, 0);
                    if (reader.Read())
                    {
                        txtTitle.Text = reader["title"].ToString();
                        txtContent.Text = reader["content"].ToString();
                    }
                    reader.Close();
                }
            }

        }
        protected void Button1_Click(object sender, EventArgs e)
        {

                string SQLstr;
                int id;
                if (Request.QueryString["action"] == "edit")
                {
                    SQLstr = "update card set title='{0}',content='{1}',pubTime='{3}' where id={2}";
                    int.TryParse(Request.QueryString["id"], out id);
                    string title, content;
                    // Single quotes are removed rather than doubled, so "it's" is stored as "its".
                    title = txtTitle.Text.Replace("'", "");
                    content = txtContent.Text.Replace("'", "");
                    SQLstr = string.Format(SQLstr, title, content, id,DateTime.Now);
                    wDAL.RunSQL(SQLstr);
                }
                else
                {
                    SQLstr = "insert into card(title,content,pubTime) values('{0}','{1}','{2}')";
                    string title, content;
                    title = txtTitle.Text.Replace("'", "");
                    content = txtContent.Text.Replace("'", "");
                    // DateTime.Now is turned into text by string.Format, so its format follows the
                    // current culture.
                    SQLstr = string.Format(SQLstr, title, content,DateTime.Now);
                    wDAL.RunSQL(SQLstr);
                }
        }
    }
}
