namespace Website
{
    public partial class Setup
    {
        protected global::System.Web.UI.WebControls.Panel pnlConfig;
        protected global::System.Web.UI.WebControls.Label lblProductKeyError;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvProductKey;
        protected global::System.Web.UI.WebControls.TextBox txtKey;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox txtDBPath;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label lblDBError;
        protected global::System.Web.UI.WebControls.TextBox txtCO2Constant;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Label Label2;
        protected global::System.Web.UI.WebControls.Panel pnlError;
    }
}
