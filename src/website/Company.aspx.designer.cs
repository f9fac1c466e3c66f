//------------------------------------------------------------------------------
// <自动生成>
//     此代码由工具生成。
// </自动生成>
//------------------------------------------------------------------------------

namespace WebSite
{
    public partial class Company {
        protected global::System.Web.UI.WebControls.Literal Lit;
    }
}
