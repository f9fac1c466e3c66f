namespace WebSite
{
    public partial class PicDetails
    {
        protected global::System.Web.UI.HtmlControls.HtmlImage myImg;
    }
}
