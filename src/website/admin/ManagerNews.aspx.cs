/*
 * Admin list of news items with deletion and paging at two records per page. Each request first
 * deletes the row named by ID when action=del. It then reloads ID, title and pubTime for all news
 * into the PagedDataSource and binds Repeater1 to it. The next and previous handlers read the
 * 1-based page number shown in LabNo, move it by one, set the 0-based CurrentPageIndex and bind
 * again.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using WebSite;

namespace WebSite.admin
{
    public partial class ManagerNews : System.Web.UI.Page
    {
        /// <summary>
        /// A new instance is made on every request, so only LabNo's text, kept in view state,
        /// carries the page number across postbacks.
        /// </summary>
        private PagedDataSource pd = new PagedDataSource();

        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs on any request whose URL still has action=del and an ID, including later
            // postbacks from that same URL.
            if ((Request.QueryString["action"] == "del") && (Request.QueryString["ID"] != null))
            {
                string myID = Request.QueryString["ID"];
                string mystr = "delete from News where ID=@ID";
                wDAL.RunSQL(mystr, new SqlParameter("@ID", myID));
            }
            DataTable DT = wDAL.ReturnDT("ID,title,pubTime", "News", "",0);
            pd.DataSource = DT.DefaultView;
            pd.AllowPaging = true;       //设置启用Paging.
            pd.PageSize = 2;             //设置每页显示2笔记录.
            Repeater1.DataSource = pd;
            Repeater1.DataBind();
        }
        
        /// <summary>
        /// 下一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LinkN_Click(object sender, EventArgs e)
        {
            // Example with PageCount 3: LabNo 1 sets index 1 and shows 2. LabNo 3 fails the test,
            // so the list stays on the last index, 2.
            if (Convert.ToInt16(LabNo.Text) < pd.PageCount)
            {
                pd.CurrentPageIndex = Convert.ToInt16(LabNo.Text);//页索引从0开始，如更名，1，2，3...
                LabNo.Text = (Convert.ToInt16(LabNo.Text) + 1).ToString();
                Repeater1.DataBind();
            }
            else
            {
                pd.CurrentPageIndex = pd.PageCount - 1;
                Repeater1.DataBind();
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LinkP_Click(object sender, EventArgs e)
        {
            // Example: LabNo 3 becomes 2 with index 1. LabNo 1 fails the test because 1 - 2 is
            // below 0, so the index stays at 0.
            if (Convert.ToInt16(LabNo.Text) - 2 >= 0)
            {
                LabNo.Text = (Convert.ToInt16(LabNo.Text) - 1).ToString();
                pd.CurrentPageIndex = Convert.ToInt16(LabNo.Text) - 1;//页索引从0开始，如更名，1，2，3...
                Repeater1.DataBind();
            }
            else
            {
                pd.CurrentPageIndex = 0;
                Repeater1.DataBind();
            }
        }

    }
}
