namespace WebSite.admin
{
    public partial class ManagerPicOP
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList DropDownList1;
        protected global::System.Web.UI.WebControls.TextBox title;
        protected global::System.Web.UI.WebControls.TextBox path;
        protected global::System.Web.UI.WebControls.TextBox orders;
    }
}
