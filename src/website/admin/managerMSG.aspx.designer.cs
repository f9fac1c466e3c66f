//------------------------------------------------------------------------------
// <自动生成>
//     此代码由工具生成。
// </自动生成>
//------------------------------------------------------------------------------

namespace WebSite.admin
{
    public partial class ManagerMSG {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
        protected global::System.Web.UI.WebControls.LinkButton LinkP;
        protected global::System.Web.UI.WebControls.LinkButton LinkN;
        protected global::System.Web.UI.WebControls.Label LabNo;
    }
}
