/*
 * Shows pictures (ID, title, path) in RepPic, 16 per page. LinkP and LinkN step through the pages
 * using LabNo as the 1-based page number, after Page_Load has bound page 0.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebSite
{
    public partial class product : System.Web.UI.Page
    {
        /// <summary>
        /// Created again on each request, so CurrentPageIndex starts at 0 and the page is recovered
        /// only from LabNo.
        /// </summary>
        PagedDataSource pd = new PagedDataSource();

        protected int back_N = 0;
        protected void Page_Load(object sender, EventArgs e)
        {

                DataTable dt = wDAL.ReturnDT("ID,title,path",
                    "picture", "", 0);
                pd.DataSource = dt.DefaultView;
                pd.AllowPaging = true;
                pd.PageSize = 16;
                RepPic.DataSource = pd;
                RepPic.DataBind();
            
        }
        /// <summary>
        /// With 40 pictures there are 3 pages. LabNo "2" becomes "1" with index 0. At LabNo "1",
        /// 1-2 &lt; 0 keeps the index at 0.
        /// </summary>
        protected void LinkP_Click(object sender, EventArgs e)
        {
            if (Convert.ToInt16(LabNo.Text) - 2 < 0)
            {
                pd.CurrentPageIndex = 0;
                RepPic.DataBind();
            }
            else
            {
                LabNo.Text = (Convert.ToInt16(LabNo.Text) - 1).ToString();
                pd.CurrentPageIndex = Convert.ToInt16(LabNo.Text) - 1;
                RepPic.DataBind();
            }
        }
        /// <summary>
        /// With 40 pictures, LabNo "1" sets index 1 and shows "2". At LabNo "3", 3 ≥ 3, so the
        /// index stays on the last page, 2.
        /// </summary>
        protected void LinkN_Click(object sender, EventArgs e)
        {
            if (Convert.ToInt16(LabNo.Text) >= pd.PageCount)
            {
                pd.CurrentPageIndex = pd.PageCount - 1;
                RepPic.DataBind();
            }
            else
            {
                pd.CurrentPageIndex = Convert.ToInt16(LabNo.Text);
                LabNo.Text = (Convert.ToInt16(LabNo.Text) + 1).ToString();
                RepPic.DataBind();
            }
        }
    }
}
