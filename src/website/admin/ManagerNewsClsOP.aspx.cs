/*
 * Adds or renames a news class. The first request passes the request, txtcls, NewsClass and its
 * ID,className columns to wBLL.EditElement. Button1_Click updates the row named by id when
 * action=edit and inserts a row otherwise. It then shows an alert and returns to
 * ManagerNewsCls.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebSite.admin
{
    public partial class ManagerNewsClsOP : System.Web.UI.Page
    {
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                wBLL.EditElement(Request, txtcls, "NewsClass", "ID,className");
            }

        }
        protected void Button1_Click(object sender, EventArgs e)
        {

                string SQLstr;
                int id;
                if (Request.QueryString["action"] == "edit")
                {
                    SQLstr = "update NewsClass set className='{0}' where id={1}";
                    // A missing or non-numeric id parses to 0, so the update targets id=0.
                    int.TryParse(Request.QueryString["id"], out id);
                    string cls;
                    // Quotes are stripped, so "a'b" is saved as "ab".
                    cls = txtcls.Text.Replace("'", "");
                    SQLstr = string.Format(SQLstr, cls, id);
                    wDAL.RunSQL(SQLstr);
                }
                else
                {
                    SQLstr = "insert into NewsClass(className) values('{0}')";
                    string className;
                    className = txtcls.Text.Replace("'", "");
                    SQLstr = string.Format(SQLstr, className);
                    wDAL.RunSQL(SQLstr);
                }
                // This runs after either branch, so edits and inserts both end with the alert and
                // the redirect.
                Response.Write("<script>alert('保存成功！');location.href='ManagerNewsCls.aspx'</script>");
        }
    }
}
