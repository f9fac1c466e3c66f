/*
 * Edits the site settings in config. The first request loads the title and the company name,
 * address, phone, email and fax into six text boxes. Button1_Click saves all six in one update,
 * but only when every box holds non-whitespace text.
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
    public partial class ManagerCfg : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The reader is opened on every request but read only on the first request. It is
            // closed in both cases.
            SqlDataReader reader = wDAL.ReturnReader("*", "config", "", 0);

            // && short-circuits, so on a postback Read is never called and the posted text box
            // values stay in place.
            if (!this.Page.IsPostBack && reader.Read())
            {
                TxtTitle.Text = reader["webTitle"].ToString();
                TxtName.Text = reader["companyName"].ToString();
                TxtAddr.Text = reader["companyAddr"].ToString();
                TxtPhone.Text = reader["companyPhone"].ToString();
                TxtMail.Text = reader["companyEmail"].ToString();
                TxtFax.Text = reader["companyFax"].ToString();
            }
            reader.Close();

        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            bool b = false;
            // Each line ANDs in one more check, so b is true only when all six trimmed values are
            // non-empty. A single blank box, such as "  " for fax, skips the save without any
            // message.
            b = TxtTitle.Text.Trim().Length > 0;
            b = b && TxtName.Text.Trim().Length > 0;
            b = b && TxtPhone.Text.Trim().Length > 0;
            b = b && TxtAddr.Text.Trim().Length > 0;
            b = b && TxtMail.Text.Trim().Length > 0;
            b = b && TxtFax.Text.Trim().Length > 0;
            if (b)
            {
                // The statement has no WHERE clause, so it sets these columns on every config row.
                string SQLstr = "update config set webTitle='{0}',CompanyName='{1}',Companyaddr='{2}',CompanyPhone='{3}',CompanyEmail='{4}',CompanyFax='{5}'";
                // Quotes are doubled, so stored text keeps them. The arguments title, name,
                // address, phone, mail and fax fill {0} to {5} in that order.
                SQLstr = string.Format(SQLstr, TxtTitle.Text.Replace("'", "''"), TxtName.Text.Replace("'", "''"), TxtAddr.Text.Replace("'", "''"), TxtPhone.Text.Replace("'", "''"), TxtMail.Text.Replace("'", "''"), TxtFax.Text.Replace("'", "''"));
                wDAL.RunSQL(SQLstr);
                Response.Write("<script>alert('修改成功！');</script>");
            }
        }
    }
}
