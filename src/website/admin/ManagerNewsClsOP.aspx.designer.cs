//------------------------------------------------------------------------------
// <自动生成>
//     此代码由工具生成。
// </自动生成>
//------------------------------------------------------------------------------

namespace WebSite.admin
{
    public partial class ManagerNewsClsOP {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtcls;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
