/*
 * Holds one channel's summed power with its cost and CO2, each rounded to two decimals.
 */
namespace Website.MonitorDataService.Classes
{
    using System;

    public class DataSummery
    {
        public string ChannelName;
        public double Power;
        public double PowerCost;
        public double CO2Value;
        private SetupProperties setupProperties = new SetupProperties();

        public DataSummery()
        {
        }

        public DataSummery(string channelName, double power, double cost)
        {
            this.setupProperties = setupProperties.Get();
            this.ChannelName = channelName;
            this.Power = Math.Round(power, 2);
            this.PowerCost = Math.Round(cost, 2);

            string value = this.setupProperties.Carbon;
            // CO2 is computed from the unrounded power times the Carbon factor: 12.345 times 0.5
            // gives 6.17.
            this.CO2Value = Math.Round(power * Convert.ToDouble(value), 2);
        }
    }
}
