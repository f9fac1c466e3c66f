namespace Website
{
    public partial class EnabledChannels
    {
        protected global::System.Web.UI.WebControls.CheckBoxList chkListDisabledChannels;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
