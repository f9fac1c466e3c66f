namespace WebSite.admin
{
    public partial class ManagerLX
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden source;
    }
}
