/*
 * Holds one device channel: its name, its display alias and the address of its device.
 */
namespace Website.MonitorDataService.Classes
{
    public class Channel
    {
        public string Name;
        public string Alias;
        public int DeviceAddress;

        /// <summary>
        /// Being private, this constructor leaves only the three-argument constructor to outside
        /// callers.
        /// </summary>
        private Channel()
        {
        }

        public Channel(string name, string alias, int deviceaddress)
        {
            this.Name = name;
            this.Alias = alias;
            this.DeviceAddress = deviceaddress;
        }
    }
}
