/*
 * Lets the user choose which channels of the HOME application stay enabled. On first load it lists
 * every channel of every device as a ticked box, and unticks those found in the stored disabled
 * list. On Button1 it rebuilds that list from the unticked boxes, saves it and returns to
 * Default.aspx. Each item's value holds "deviceAddress|channelName", which is the only link
 * between the two steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Website.MonitorDataService;


namespace Website
{
    public partial class EnabledChannels : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Filling the list only on first load keeps the user's ticks on postback; refilling it
            // would reset them before Save reads them.
            if (!this.IsPostBack)
            {
                
               populateDisabledChannels();
            }

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            this.Save();

            Response.Redirect("Default.aspx");
        }
        private void populateDisabledChannels()
        {

            // get the info for the app
            MonitorDataReteiever d = new MonitorDataReteiever();

            MonitorDataService.Classes.ApplicationInfo ai = d.GetApplicationInfoAll("HOME");

            // get the list of disabled channels
            SetupProperties prop = new SetupProperties();
            SetupProperties setup = prop.Get();

           

            // look through each device, and each channel on the device
            foreach (MonitorDataService.Classes.DeviceInfo device in ai.DeviceInfos)
            {
                foreach (MonitorDataService.Classes.Channel channel in device.channels)
                {
                    // The value packs the address and the name, e.g. device 3, channel ch2 gives
                    // "3|ch2"; Save splits it back on '|'.
                    string val = channel.DeviceAddress.ToString() + "|" + channel.Name;
                    ListItem li = new ListItem(channel.Alias, val, true);
                    li.Selected = true;
                    if(setup.DisabledChannels != null)
                    { 
                        foreach (DisabledChannel c in setup.DisabledChannels)
                    {
                        // Stored names carry a "kwh" suffix, which Save appends, so it is stripped
                        // before comparing; the name comparison ignores case.
                        string s = c.ChannelName.Replace("kwh", "");
                        if (c.DeviceAddress == channel.DeviceAddress)
                        {
                            if (s.ToUpper() == channel.Name.ToUpper())
                            {
                                li.Selected = false;
                            }
                        }
                    }
                    }
                    chkListDisabledChannels.Items.Add(li);
                }
            }
        }
        private void Save()
        {
            // set them as disabled

            // first the current disabled liet from the database
            SetupProperties setup = new SetupProperties().Get();

            // loop through each item in hte chckbox list
            // if the item is unchecked, then it is disabled, so add to the list

            var disabledChannelList = new List<DisabledChannel>();

            for (int i = 0; i < this.chkListDisabledChannels.Items.Count; i++)
            {
                System.Web.UI.WebControls.ListItem li = this.chkListDisabledChannels.Items[i];
                if (!li.Selected)
                {
                    // Splits "3|ch2" into "3" and "ch2"; the device part must parse as an integer
                    // for Convert.ToInt32.
                    string[] vals = li.Value.Split("|".ToCharArray());
                    string deviceAddress = vals[0];
                    string channelName = vals[1];


                    DisabledChannel d = new DisabledChannel();
                    d.DeviceAddress = Convert.ToInt32(deviceAddress);
                    // Puts the suffix back, so ch2 is stored as ch2kwh, the form
                    // populateDisabledChannels strips.
                    d.ChannelName = channelName + "kwh";
                    disabledChannelList.Add(d);
                }

            }

            // The whole stored list is replaced by the unticked items, and becomes an empty array
            // when every box is ticked.
            setup.DisabledChannels = null;
            setup.DisabledChannels = disabledChannelList.ToArray();





            // save
            setup.Save();
        }

    }
}
