using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Website
{
public partial class Master : System.Web.UI.MasterPage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The setup link is shown only to requests from the local machine, and is hidden again on
        // the setup page itself.
        lblSetupLink.Visible = IsLocalIpAddress();

        string currentPage = System.IO.Path.GetFileName(HttpContext.Current.Request.FilePath);

        // Lowercased so any casing of the page name matches.
        if (currentPage.ToLower() == "setup.aspx")
        {
            lblSetupLink.Visible = false;
        }



    }

    public bool IsLocalIpAddress()
    {
        // decided by the address of the connection, not by the host name the browser asked for
        bool isLocal = Request.IsLocal;

        return isLocal;

    }

}
}
