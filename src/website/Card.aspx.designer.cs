//------------------------------------------------------------------------------
// <自动生成>
//     此代码由工具生成。
// </自动生成>
//------------------------------------------------------------------------------

namespace WebSite
{
    public partial class Card {
        protected global::System.Web.UI.WebControls.Label LabT;
        protected global::System.Web.UI.WebControls.Label LabC;
    }
}
