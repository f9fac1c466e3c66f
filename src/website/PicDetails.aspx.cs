/*
 * Shows one picture: the load handler takes the ID query-string value, looks up that row's path in
 * the picture table and sets it as the image source.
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
    public partial class PicDetails : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string myID = Request.QueryString["ID"];
            string mystr = "ID=@ID";
            SqlDataReader myr = wDAL.ReturnReader("path", "picture", mystr, 0, new SqlParameter("@ID", myID));
            // When no row matches, myImg keeps whatever source its markup gives it.
            if(myr.Read())
            myImg.Src = myr["path"].ToString();
            myr.Close();
        }
    }
}
