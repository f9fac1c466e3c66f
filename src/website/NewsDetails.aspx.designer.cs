//------------------------------------------------------------------------------
// <自动生成>
//     此代码由工具生成。
// </自动生成>
//------------------------------------------------------------------------------

namespace WebSite
{
    public partial class NewsDetails {
        protected global::System.Web.UI.WebControls.Label LabTitle;
        protected global::System.Web.UI.WebControls.Literal LitContent;
    }
}
