/*
 * Edit form for one picture row named by the ID query-string value. The first request binds the
 * class drop-down to every pictureClass row. It then joins the picture to its class to select the
 * matching class and fill title, path and orders. A postback reads the raw form fields rather than
 * the controls, and updates the row when the posted path is not empty.
 */
using System;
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
    public partial class ManagerPicOP : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string ID = Request.QueryString["ID"];
            if (!this.Page.IsPostBack)
            {
                // The A alias refers to the picture table in the join used below.
                string mystr = "A.ID=@ID";
                SqlDataReader myr = wDAL.ReturnReader("ID,className", "pictureClass", "",0);
                DropDownList1.DataTextField = "className";
                DropDownList1.DataValueField = "ID";
                DropDownList1.DataSource = myr;
                DropDownList1.DataBind();
                myr.Close();

                myr = wDAL.ReturnReader("A.ID,A.title,A.path,A.orders,B.ClassName", "picture A inner join pictureClass B ON A.pictureClass_ID=B.ID", mystr, 0, new SqlParameter("@ID", ID));
                if (myr.Read())
                {
                    // The class is matched by its display text, so when two classes share a name
                    // the first one is selected.
                    ListItem myI = DropDownList1.Items.FindByText(myr["ClassName"].ToString());
                    myI.Selected = true;
                    title.Text = myr["title"].ToString();
                    path.Text = myr["path"].ToString();
                    orders.Text = myr["orders"].ToString();
                }
                myr.Close();
            }
            else
            {
                string title = Request.Form["title"];
                string path = Request.Form["path"];
                string pictureClass_ID = Request.Form["DropDownList1"];
                int orders;
                // An empty or non-numeric orders value leaves orders at 0.
                int.TryParse(Request.Form["orders"], out orders);
                // A missing path field gives null, which passes this test and is saved as an empty
                // string.
                if (path != "")
                {
                    string mystr = "update picture set pictureClass_ID=@pictureClass_ID,title=@title,path=@path,orders=@orders where ID=@ID";
                    wDAL.RunSQL(mystr,
                        new SqlParameter("@pictureClass_ID", pictureClass_ID),
                        new SqlParameter("@title", title ?? ""),
                        new SqlParameter("@path", path ?? ""),
                        new SqlParameter("@orders", orders),
                        new SqlParameter("@ID", ID));
                }
            }
        }
    }
}
