using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Website.MonitorDataService;


namespace Website
{
    public partial class Setup : System.Web.UI.Page
    {
        /// <summary>
        /// The panels are set on every request, not just first load, so a remote visitor never sees
        /// the form.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // check the user is using the local IP address - if not show message and hide controls
            if (IsLocalIpAddress())
            {
                this.pnlConfig.Visible = true;
                this.pnlError.Visible = false;
            }
            else
            {
                this.pnlError.Visible = true;
                this.pnlConfig.Visible = false;
            }

          


            // Fields are filled only on first load so a postback keeps what the user typed.
            if (!this.IsPostBack)
            {
                SetupProperties item = new SetupProperties();
                

                SetupProperties ret = item.Get();

                if (ret.Key != null)
                    this.txtKey.Text = ret.Key;

                if (ret.DatabasePath != null)
                    this.txtDBPath.Text = ret.DatabasePath;

                if (ret.Carbon != null)
                    this.txtCO2Constant.Text = ret.Carbon;
               


            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            bool reDirect = false;

            // Checked again on click because a hidden panel does not stop a postback from being
            // sent.
            if (!IsLocalIpAddress())
            {
                return;
            }

            // validate the database path first
            if (validateDBPath(this.txtDBPath.Text))
            {


              
                // The key is checked only after the path passes, so a bad path shows just the path
                // error.
                SetupProperties setUpProperties = new SetupProperties();

                //check the key
                if (!setUpProperties.IsValidKey(this.txtKey.Text))
                {
                    // show error
                    this.lblProductKeyError.Visible = true;
                    return;
                }

                



                // save the setup properties
                SetupProperties setup = new SetupProperties();
                setup.DatabasePath = this.txtDBPath.Text;
                // The key is stored in upper case.
                setup.Key = this.txtKey.Text.ToUpper();
                setup.MachineName = Environment.MachineName; // set the current machine name - needs to be changed if the domain is changed

                // get the current disabled channels
                SetupProperties temp = setup.Get();
                // Existing disabled channels are carried over so saving setup does not clear them.
                setup.DisabledChannels = temp.DisabledChannels;

                // Text that does not parse in the current culture is stored as "0"; valid input is
                // kept as typed, not as the parsed number.
                double d = 0;
                bool sucess = Double.TryParse(this.txtCO2Constant.Text, out d);
                if (sucess)
                {
                    setup.Carbon = this.txtCO2Constant.Text;
                }
                else
                {
                    setup.Carbon = "0";
                }
                

                setup.Save();
                reDirect = true;

               

            }


           

            // and go back to the home page
            if (reDirect)
            {
                // Redirects only after a successful save, so channel selection comes next.
                Response.Redirect("EnabledChannels.aspx");
            }
            
        }
        /// <summary>
        /// Shows or hides the path error label as a side effect.
        /// </summary>
        private bool validateDBPath(string dbPath)
        {
            SetupProperties s = new SetupProperties();
            bool success = s.ValidateDBPath(this.txtDBPath.Text);
            
            lblDBError.Visible = false;

            if (success)
                return true;

            lblDBError.Visible = true;
            this.lblDBError.Text = "Cannot find database. Please make sure the path specified is correct.";
            
            return success;

        }
        public bool IsLocalIpAddress()
        {
            
            // decided by the address of the connection, not by the host name the browser asked for
            bool isLocal = Request.IsLocal;

            return isLocal;

        }



    }
}
