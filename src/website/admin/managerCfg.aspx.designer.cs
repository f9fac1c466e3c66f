//------------------------------------------------------------------------------
// <自动生成>
//     此代码由工具生成。
// </自动生成>
//------------------------------------------------------------------------------

namespace WebSite.admin
{
    public partial class ManagerCfg {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox TxtTitle;
        protected global::System.Web.UI.WebControls.TextBox TxtName;
        protected global::System.Web.UI.WebControls.TextBox TxtAddr;
        protected global::System.Web.UI.WebControls.TextBox TxtPhone;
        protected global::System.Web.UI.WebControls.TextBox TxtMail;
        protected global::System.Web.UI.WebControls.TextBox TxtFax;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
