/*
 * Plain holder for an application id, a device address and channel names.
 */
namespace Website.MonitorDataService.Classes
{
    public class ChartInfo
    {
        public string ApplicationID;
        public string DeviceAddress;
        public string[] Channels;

        public ChartInfo()
        {
        }

    }
   
}
