/*
 * Shows one Card row's title and content, chosen by the ID query parameter, in two labels, and
 * shows fixed fallback text when no row is read.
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
    public partial class Card : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string SQLstr = " ID ={0}";
            int id;
            // A missing or non-numeric ID leaves id at 0, so the filter becomes " ID =0". For
            // ?ID=7 it becomes " ID =7".
            int.TryParse(Request.QueryString["ID"], out id);
            SQLstr = string.Format(SQLstr, id);
            SqlDataReader reader = wDAL.ReturnReader("ID,title,content", "Card", SQLstr, 0);
            if (reader.Read())
            {
                 LabT.Text = reader["title"].ToString();
                 LabC.Text = reader["content"].ToString();
            }
            else
            {
                LabT.Text = "无标题";
                LabC.Text = "没有找到文章。";
            }
            reader.Close();

        }
    }
}
