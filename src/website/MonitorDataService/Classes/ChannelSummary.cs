/*
 * Computes one channel's energy summary when built with an application id and a channel. The
 * constructor runs calculate, which reads settings and daily sums from the SQLite tables through
 * one Helpers instance. It fills the public fields with rounded kWh totals, their cost at the
 * kwhcost1 rate, the channel's share of the whole house, and today's peak and latest power. The
 * parameterless constructor leaves every figure at zero.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;


namespace Website.MonitorDataService.Classes
{
    public class ChannelSummary
    {
        // inputs
        public double AverageDailyEnergy = 0;
        /// <summary>
        /// Each Cost field is its energy figure multiplied by kwhcost1, rounded to two places.
        /// </summary>
        public double AverageDailyEnergyCost = 0;
        /// <summary>
        /// The channel's average daily energy over the last 30 days, divided by the house's, as a
        /// percentage.
        /// </summary>
        public double PercentOfTotalHouseConsumption = 0;

        public double EnergyToday = 0;
        public double EnergyTodayCost = 0;
        public double EnergyYesterday = 0;
        public double EnergyYesterdayCost = 0;
        public double EnergyPast7Days = 0;
        public double EnergyPast7DaysCost = 0;
        public double EnergyPrevious30 = 0;
        public double EnergyPrevious30Cost = 0;

        public double UseDuringNonPeekHours =0;
        public double UseDuringMidPeekHours =0;
        public double UseDuringPeekHours = 0;

        /// <summary>
        /// Set to whatever MonitorDataReteiever.GetImageURL returns for the image bytes read in
        /// calculate.
        /// </summary>
        public string ImageURL = string.Empty;

        public double PowerNow = 0;
        public double PowerPeek=0;


        public string ImageFileName = "";
        public string ChannelDescription = "";

        // privates
        private Channel channel;
        public string applicationID;


        public ChannelSummary()
        {

        }
        /// <summary>
        /// Calculates at once, so building this runs several queries; appID must match exactly one
        /// applications row, and chan's device must match exactly one applicationinfo row, because
        /// those lookups return null otherwise.
        /// </summary>
        public ChannelSummary(string appID, Channel chan)
        {
            applicationID = appID;
            channel = chan;
            calculate();
        }


        private void calculate()
        {
            Helpers h = new Helpers();

            int deviceAddress = channel.DeviceAddress;
            // Column names follow the channel name: channel ch2 reads the ch2kwh column here and
            // ch2watt for power further on.
            string kwh = channel.Name + "kwh";

            DateTime now = DateTime.Now;
            // Dates are compared as yyyy-MM-dd text, the form that SQLite date() returns.
            string today = String.Format("{0:yyyy-MM-dd}", now);


            // primary device
            string dummyChannel;
            // Only the device address is used; the house totals below always come from that
            // device's ch1kwh column.
            DataRow primaryDevice = h.GetPrimaryDeviceInfo(applicationID,out dummyChannel);
            int primaryDeviceAddress = Convert.ToInt32(primaryDevice["deviceaddress"]);




            // application info
            DataRow appSettings = h.GetApplicationSettings(applicationID);

            double kwhCost1 = Convert.ToDouble(appSettings["kwhcost1"]);

            DataRow applicationInfo = h.GetApplicationInfo(applicationID, deviceAddress);


            // channel image

            this.ImageFileName = applicationInfo[channel.Name + "image"].ToString();
            this.ChannelDescription = applicationInfo[channel.Name + "desc"].ToString();

            string noImageFoundPath = "";
                // Path of the fallback image, kept beside the database file, passed along with the
                // channel's own image file name.
                noImageFoundPath = System.IO.Path.Combine(h.GetDatabasePath(), "noimagefound.gif");

            byte[] bytesImage = ImageUtil.GetImageBytes(this.ImageFileName, noImageFoundPath);
            MonitorDataReteiever c = new MonitorDataReteiever();
            string url = c.GetImageURL(bytesImage);

            this.ImageURL = url;


            // average daily energy over last 30 days

            string sql = string.Empty;
            sql += " SELECT date( date) as date, sum(ch1kwh) as ch1kwh";
            sql += " FROM monitordata_hourly";
            // The window covers today and the 30 dates before it, so up to 31 daily sums.
            sql += " WHERE date(date) >= date('" + today + "','-30 day')";
            sql += " AND date(date) <= date('" + today + "')";
            sql += " AND deviceaddress = " + primaryDeviceAddress;

            sql += " GROUP BY date(date)";

            DataTable primaryDeviceData = h.ConvertColumnToDateTime(h.GetDataTable(sql), "date");

            if (primaryDeviceData.Rows.Count == 0)
            {
                // With no house data the method stops, leaving every energy and power figure at
                // zero; the image and description fields are already set.
                return;
            }

            // Compute averages only over the days returned, so days without readings do not count;
            // e.g. daily sums of 10, 12 and 14 give 12.
            double totalHouseAverageDailyEnergy = Convert.ToDouble(primaryDeviceData.Compute("AVG(ch1kwh)", ""));



            // channel tota
            sql = string.Empty;
            // Same 31-date window on the channel's own device, with dates left as text so that the
            // string matches below work.
            sql += " SELECT date(date) as date, sum(ch1kwh) as ch1kwh, sum(" + kwh + ") as " + kwh;
            sql += " FROM monitordata_hourly";
            sql += " WHERE deviceaddress = " + deviceAddress;
            sql += " AND date(date) >= date('" + today + "','-30 day')";
            sql += " AND date(date) <= date('" + today + "')";
            sql += " GROUP BY date(date)";

            DataTable data = h.GetDataTable(sql);
            string channelColumn = "AVG(" + kwh + ")";


            object channelAverage = data.Compute(channelColumn, "");
            // Compute returns DBNull when there are no rows or only nulls, so the average then
            // falls back to 0.
            double channelAverageDailyEnergy = channelAverage == DBNull.Value ? 0 : Convert.ToDouble(channelAverage);

            var rows = new List<DataRow>();


            DataRow[] results = new DataRow[0];

            // total usage today
            foreach (DataRow dr in data.Rows)
            {
                string date = dr["date"].ToString();
                // Today's row is found only when the date column comes back as yyyy-MM-dd text
                // equal to today.
                if (date == today)
                {
                    rows.Add(dr);
                }
            }


            results = rows.ToArray();

            if (results.Length > 0)
            {
                DataRow dr = results[0];
                EnergyToday = Math.Round(Convert.ToDouble(dr[kwh]),2);
                EnergyTodayCost = Math.Round(EnergyToday * kwhCost1,2);
            }


            // Going back a full day from now always lands on yesterday's calendar date.
            DateTime yesterday = now.Subtract(new TimeSpan(1, 0, 0, 0));
            string yesterdayForSearch = String.Format("{0:yyyy-MM-dd}", yesterday);

            // yesterday
              rows = new List<DataRow>();
              results = new DataRow[0];
            foreach (DataRow dr in data.Rows)
            {
                string date = dr["date"].ToString();
                if (date == yesterdayForSearch)
                {
                    rows.Add(dr);
                }
            }


            results = rows.ToArray();

            if (results.Length > 0)
            {
                DataRow dr = results[0];
                EnergyYesterday = Math.Round(Convert.ToDouble(dr[kwh]),2);
                EnergyYesterdayCost = Math.Round(EnergyYesterday * kwhCost1,2);
            }


            // usage over the past week
            DateTime last7Days = now.Subtract(new TimeSpan(7,0,0,0));
            string last7DaysForSearch = String.Format("{0:yyyy-MM-dd}", last7Days);
            results = new DataRow[0];
            rows = new List<DataRow>();

            string dtformat = "yyyy-MM-dd";
            foreach (DataRow dr in data.Rows)
            {
                // Every date must be exactly in yyyy-MM-dd form, or ParseExact throws.
                DateTime date = DateTime.ParseExact(dr["date"].ToString(), dtformat, CultureInfo.InvariantCulture);
  
                // last7Days keeps the current time of day, while parsed dates are at midnight.
                // E.g. at 15:00 the row dated seven days back is earlier than that moment, so the
                // sum covers today and the six days before it.
                if (date >= last7Days)
                {
                    rows.Add(dr);
                }
            }
            results = rows.ToArray();

            if (results.Length > 0)
            {
                double totalLast7Days = 0;
                foreach (DataRow dr in results)
                {
                   double channelKwh = Convert.ToDouble(dr[kwh]);
                    totalLast7Days += channelKwh;
                }

                EnergyPast7Days = Math.Round(totalLast7Days, 2);
                EnergyPast7DaysCost = Math.Round(totalLast7Days * kwhCost1,2);
            }



            // usage previous 30 days

            DateTime day60 = now.Subtract(new TimeSpan(60,0,0,0));
            // This period runs from 60 to 30 days ago, both ends included, and shares the date 30
            // days back with the averaging window.
            DateTime day30 = now.Subtract(new TimeSpan(30,0,0,0));
            string day60forsearch = String.Format("{0:yyyy-MM-dd}", day60);
            string day30forsearch = String.Format("{0:yyyy-MM-dd}", day30);


          

            sql = string.Empty;
            sql += " SELECT date(date) as date, sum(ch1kwh) as ch1kwh, sum(" + kwh + ") as " + kwh;
            sql += " FROM monitordata_hourly";
            sql += " WHERE deviceaddress = " + deviceAddress;
            sql += " AND date(date) >= date('" + day60forsearch + "')";
            sql += " AND date(date) <= date('" + day30forsearch + "')";
            sql += " GROUP BY date( date)";
          
            DataTable hourly = h.ConvertColumnToDateTime(h.GetDataTable(sql), "date");

            // Without rows, the previous-30 figures stay at zero.
            if (hourly.Rows.Count > 0)
            {
                string totalColumn = "SUM(" + kwh + ")";
                double total = Convert.ToDouble(hourly.Compute(totalColumn, ""));
                EnergyPrevious30 = Math.Round(total,2);
                EnergyPrevious30Cost = Math.Round(total * kwhCost1,2);

            }

    

            

            AverageDailyEnergy = Math.Round(channelAverageDailyEnergy, 2);
            AverageDailyEnergyCost = Math.Round(channelAverageDailyEnergy * kwhCost1, 2);
            // E.g. a channel average of 3 kWh against a house average of 12 kWh gives 25.
            PercentOfTotalHouseConsumption = Math.Round((channelAverageDailyEnergy / totalHouseAverageDailyEnergy) * 100, 2);


            // influence of power consumption at peak

            string powerColumn = kwh.Replace("kwh", "watt");
            sql = string.Empty;
            // Today's highest per-minute reading in the watt column, e.g. ch2watt.
            sql += " SELECT max(" + powerColumn + ") as peak";
            sql += " FROM monitordata_minute";
            sql += " WHERE deviceaddress = " + deviceAddress;
            sql += " AND date(date) = date('" + today + "')";
            sql += " GROUP BY date(date)";
            DataTable power = h.GetDataTable(sql);
            if(power.Rows.Count>0)
            {
                this.PowerPeek = Convert.ToDouble(power.Rows[0]["peak"]);
            }

            // now
            sql = string.Empty;
            // Today's latest per-minute reading, taken by ordering on date descending and keeping
            // one row.
            sql += " SELECT " + powerColumn + " as now";
            sql += " FROM monitordata_minute";
            sql += " WHERE deviceaddress = " + deviceAddress;
            sql += " AND date(date) = date('" + today + "')";
            sql += " ORDER BY date DESC LIMIT 1";
            DataTable pnow = h.GetDataTable(sql);
            if (pnow.Rows.Count > 0)
            {
                this.PowerNow = Convert.ToDouble(pnow.Rows[0]["now"]);
            }
            

            h.CloseConnection();
        
        
        }

    }
}
