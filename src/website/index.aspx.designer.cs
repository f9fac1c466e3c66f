namespace WebSite
{
    public partial class index
    {
        protected global::System.Web.UI.WebControls.Literal Lit;
        protected global::System.Web.UI.WebControls.Repeater RepPic;
    }
}
