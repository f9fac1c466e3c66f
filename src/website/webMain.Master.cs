/*
 * Master page that fills the shared layout. Repeater1 lists every row of the card table through a
 * connection opened here from the constring setting. readConfig copies the site title and company
 * details from config into the page title and labels. Repeater2 lists the first ten news rows
 * through wDAL.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace WebSite
{
    public partial class webMain : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // This connection is opened and closed here and never enters wDAL's shared list.
            SqlConnection con = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["constring"]);
            con.Open();
            SqlDataAdapter dda = new SqlDataAdapter("select * from card", con);
            DataTable dt = new DataTable();
            dda.Fill(dt);
            con.Close();
            this.Repeater1.DataSource = dt;
            this.Repeater1.DataBind();
            readConfig();
            dt.Dispose();

            DataTable NewsDT = wDAL.ReturnDT("*", "news", "",10);
            Repeater2.DataSource = NewsDT;
            Repeater2.DataBind();
         }

        /// <summary>
        /// Only the first config row is read; if the table is empty, the title and labels keep
        /// their markup values.
        /// </summary>
        protected void readConfig()
        {
            //读取系统参数并显示在页面
            SqlDataReader redr;
            redr = wDAL.ReturnReader("webTitle,CompanyName,Companyaddr,CompanyPhone,CompanyEmail,CompanyFax","config", "",0);
            if(redr.Read())
            {
              this.Page.Title=redr["webTitle"].ToString();
              LabName.Text = redr["CompanyName"].ToString();
              LabAddr.Text= redr["Companyaddr"].ToString();  
              LabPhone.Text= redr["CompanyPhone"].ToString();  
              LabMail.Text= redr["CompanyEmail"].ToString();  
              LabFax.Text= redr["CompanyFax"].ToString();                              
            }
            redr.Close();
        }
    }
}
