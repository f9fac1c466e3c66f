/*
 * Joins every card row into one string and shows it in Label1. Each row adds its title, two
 * non-breaking spaces, its content and a line break.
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
    public partial class Honor : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            SqlDataReader reader = wDAL.ReturnReader("*", "card", "", 0);

            // Because this starts empty, Label1 gets empty text when the table has no rows.
            string s = "";
            while (reader.Read())
            {
                s =s+reader["title"].ToString()+"&nbsp;&nbsp;"+reader["content"].ToString()+"</br>";
            }
            reader.Close();
            Label1.Text = s;



        }
    }
}
