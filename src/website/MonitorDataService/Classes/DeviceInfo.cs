/*
 * Groups a device address with its channels, as filled by ApplicationInfo.
 */
namespace Website.MonitorDataService.Classes
{
    using System.Collections.Generic;

    public class DeviceInfo
    {
        public string DeviceAddress;
        public List<Channel> channels = new List<Channel>();
    }
}
