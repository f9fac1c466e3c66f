namespace WebSite.admin
{
    public partial class ManagerNews
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
        protected global::System.Web.UI.WebControls.LinkButton LinkP;
        protected global::System.Web.UI.WebControls.LinkButton LinkN;
        protected global::System.Web.UI.WebControls.Label LabNo;
    }
}
