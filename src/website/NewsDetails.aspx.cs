/*
 * Shows the news row whose ID matches the ID query parameter, with the title in a label and the
 * content in a literal.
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
    public partial class NewsDetails : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string SQLstr = "ID={0}";
            int id;
            // A missing or non-numeric ID parses to 0, which gives the filter "ID=0".
            int.TryParse(Request.QueryString["ID"], out id);
            SQLstr = string.Format(SQLstr, id);
            SqlDataReader reader=wDAL.ReturnReader("*","news",SQLstr,0);//从数据库中读取指定ID的新闻信息
            // When no row matches, both controls keep the text they already had.
            if (reader.Read())
            {
                LabTitle.Text = reader["title"].ToString();
                LitContent.Text = reader["content"].ToString();
            }
            reader.Close();

        }
    }
}
