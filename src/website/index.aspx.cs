/*
 * Home page that shows the indexIntroduction text from config in the Lit literal. It binds RepPic
 * to ID, title and path from the picture table.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace WebSite
{
    public partial class index : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            SqlDataReader myr = wDAL.ReturnReader("indexIntroduction", "config", "",0);
            myr.Read();
            Lit.Text = myr["indexIntroduction"].ToString();
            myr.Close();

            // A RecCnt of 4 makes wDAL add TOP 4, so only four pictures are bound.
            DataTable DT = wDAL.ReturnDT("ID,title,path", "picture", "",4);
            RepPic.DataSource = DT;
            RepPic.DataBind();
        }
    }
}
