/*
 * Builds, from a table of device rows for one application, a list of devices that each carry seven
 * channels: ch1, ch2 and aux1 to aux5. Each row becomes one DeviceInfo, and each channel's display
 * alias comes from the column named after the channel plus "alias". A channel is left out when
 * setup properties list it as disabled for that device, unless the caller asks to include disabled
 * channels.
 */
namespace Website.MonitorDataService.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    public class ApplicationInfo
    {
        public string ApplicationID;
        public List<DeviceInfo> DeviceInfos = new List<DeviceInfo>();

        public ApplicationInfo()
        {
        }

        public ApplicationInfo(DataTable dt, bool includeDisabled)
        {
            // The id is read from the first row only, so an empty table throws here.
            this.ApplicationID = dt.Rows[0]["applicationid"].ToString();
            string[] channels = new string[] { "ch1", "ch2", "aux1", "aux2", "aux3", "aux4", "aux5" };
            SetupProperties sp = new SetupProperties().Get();

            foreach (DataRow dr in dt.Rows)
            {
                DeviceInfo di = new DeviceInfo();

                foreach (string channel in channels)
                {
                    di.DeviceAddress = dr["deviceaddress"].ToString();
                    string alias = dr[channel + "alias"].ToString();

                    bool channelHistoryDisabled = false;

                    if (sp.DisabledChannels != null)
                    {
                        foreach (DisabledChannel dc in sp.DisabledChannels)
                        {
                            // Both names are upper-cased, so channel "aux1" on device 5 matches an
                            // entry with address 5 and name "Aux1kwh", because both sides become
                            // AUX1KWH.
                            if (dc.DeviceAddress.ToString() == di.DeviceAddress
                                && dc.ChannelName.ToUpper() == channel.ToUpper() + "KWH")
                            {
                                channelHistoryDisabled = true;
                            }
                        }
                    }

                    // Convert.ToInt32 throws when the device address column is not a whole number.
                    Channel ci = new Channel(channel, alias, Convert.ToInt32(di.DeviceAddress));

                    // With includeDisabled true, the disabled check above has no effect and all
                    // seven channels are added.
                    if (includeDisabled) // Include disabled channels no matter what
                    {
                        di.channels.Add(ci);
                    }
                    else
                    {
                        if (!channelHistoryDisabled) // Do not include disabled channels
                        {
                            di.channels.Add(ci); 
                        }
                    }
                }

                this.DeviceInfos.Add(di);
            }
        }
    }
}
