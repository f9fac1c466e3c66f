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
            string SQLstr2 = " ID ={0}";
            int id;
            int.TryParse(Request.QueryString["ID"], out id);
            SQLstr2 = string.Format(SQLstr2, id);
            SqlDataReader reader2 = wDAL.ReturnReader("ID,title,content", "Card", SQLstr2, 0);
            if (reader2.Read())
            {
                 LabT.Text = reader2["title"].ToString();
                 LabC.Text = reader2["content"].ToString();
            }
            else
            {
                LabT.Text = "无标题";
                LabC.Text = "没有找到文章。";
            }
            reader2.Close();

        }
    }
}
