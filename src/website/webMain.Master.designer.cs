namespace WebSite
{
    public partial class webMain
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
        protected global::System.Web.UI.WebControls.Repeater Repeater2;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder Master;
        protected global::System.Web.UI.WebControls.Label LabName;
        protected global::System.Web.UI.WebControls.Label LabAddr;
        protected global::System.Web.UI.WebControls.Label LabPhone;
        protected global::System.Web.UI.WebControls.Label LabFax;
        protected global::System.Web.UI.WebControls.Label LabMail;
    }
}
