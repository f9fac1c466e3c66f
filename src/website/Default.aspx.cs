/*
 * Checks the stored setup before the home page shows: it clears the session, redirects to
 * Setup.aspx when no database path is stored, and otherwise redirects to Error.aspx when
 * validation fails.
 */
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
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            // new session
            Session.Clear();

            // ensure the database has been set-up correctly
            SetupProperties setup = new SetupProperties();
            SetupProperties temp = setup.Get();

            if (temp.DatabasePath == null)
            {
                // Response.Redirect with only a URL ends the response, so Validate is never
                // reached when no path is stored.
                Response.Redirect("Setup.aspx");
            }

            bool valid = temp.Validate();
            if (!valid)
            {
                Response.Redirect("Error.aspx");

            }


            

        }
    }
}
