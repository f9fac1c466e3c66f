/*
 * Lists news classes (ID, className) in Repeater1, two per page. When action=del, it first deletes
 * one class by ID. LabNo carries the 1-based page number between postbacks. LinkN and LinkP set
 * CurrentPageIndex from it after Page_Load has already bound page 0.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebSite.admin
{
    public partial class ManagerNewsCls : System.Web.UI.Page
    {
        /// <summary>
        /// A new instance is built on each request, so CurrentPageIndex starts at 0 and the current
        /// page comes only from LabNo.
        /// </summary>
        PagedDataSource pd = new PagedDataSource();
        protected void Page_Load(object sender, EventArgs e)
        {
            if ((Request.QueryString["action"]=="del") && (Request.QueryString["ID"] != null))
            {
                int ID;
                int.TryParse(Request.QueryString["ID"], out ID);
                string sqlm = "delete from NewsClass where ID={0}";
                sqlm = string.Format(sqlm, ID);
                wDAL.RunSQL(sqlm);
            }

            DataTable dt = wDAL.ReturnDT("ID,className", "NewsClass", "",0);

            pd.DataSource = dt.DefaultView;
            pd.AllowPaging = true;
            pd.PageSize = 2;

            Repeater1.DataSource = pd;
            Repeater1.DataBind();

        }


        /// <summary>
        /// With 3 classes there are 2 pages. LabNo "1" sets index 1 and shows "2". At LabNo "2", 2
        /// ≥ 2, so the index stays at 1.
        /// </summary>
        protected void LinkN_Click(object sender, EventArgs e)
        {
            if (Convert.ToInt16(LabNo.Text) >= pd.PageCount)
            {
                pd.CurrentPageIndex = pd.PageCount - 1;
                Repeater1.DataBind();
            }
            else
            {
                pd.CurrentPageIndex = Convert.ToInt16(LabNo.Text);
                LabNo.Text = (Convert.ToInt16(LabNo.Text) + 1).ToString();
                Repeater1.DataBind();
            }
        }
        /// <summary>
        /// LabNo "2" becomes "1" with index 0. At LabNo "1", the test 1-2 &lt; 0 is true and the
        /// index is 0.
        /// </summary>
        protected void LinkP_Click(object sender, EventArgs e)
        {
            if (Convert.ToInt16(LabNo.Text) - 2 < 0)
            {
                pd.CurrentPageIndex = 0;
                Repeater1.DataBind();
            }
            else
            {
                LabNo.Text = (Convert.ToInt16(LabNo.Text) - 1).ToString();
                pd.CurrentPageIndex = Convert.ToInt16(LabNo.Text) - 1;
                Repeater1.DataBind();
            }
        }
    }
}
