/*
 * Names one channel of one device; SetupProperties saves an array of these.
 */
using System.Xml.Serialization;

namespace Website.MonitorDataService
{
    public class DisabledChannel
    {
        public int DeviceAddress;
        public string ChannelName;
    }
}
