/*
 * Bundles a watt chart URL with the newest minute reading of the application's primary device. The
 * constructor builds the chart with WattChartBuilder. It then queries monitordata_minute for that
 * device's latest row and copies its power, volt, amp and date values.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Web;
using System.Web.UI;
using System.Web.UI.DataVisualization.Charting;
using System.Web.UI.WebControls;
using System.Xml.Serialization;

namespace Website.MonitorDataService.Classes
{
    [XmlRoot("WattResults")]
    public class WattResults
    {
        public string ChartURL;
        /// <summary>
        /// Private, so XmlSerializer leaves it out of the output.
        /// </summary>
        ChartInfo[] chartInfos;
        public string Watts;
        public string Ch1Amps;
        public string Ch2Amps;
        public string Voltage;
        public DateTime LastRecordDate;

        /// <summary>
        /// The parameterless form lets XmlSerializer create instances; it leaves every field at its
        /// default.
        /// </summary>
        public WattResults()
        { 
        
        }

        public WattResults(DataSet ds, ChartInfo[] chartinfos, int chartWidth, int chartHeight, DateTime dateTime, SeriesChartType chartType)
        {
            chartInfos = chartinfos;
            WattChartBuilder wattChartBuilder = new WattChartBuilder(ds, chartWidth, chartHeight, chartInfos, dateTime, chartType);

            WattChartResult wattChartResult = wattChartBuilder.GetChart();

            Helpers helper = new Helpers();

            string channel;
            DataRow drDevice = helper.GetPrimaryDeviceInfo(chartinfos[0].ApplicationID, out channel);

            string deviceAddress = drDevice["deviceaddress"].ToString();
            long deviceAddressNumber;
            // A non-numeric address parses to 0, which the query then uses as the device address.
            long.TryParse(deviceAddress, out deviceAddressNumber);

            // The highest id is taken as the newest reading. With no rows, the reading fields
            // stay empty.
            string sql = "SELECT * FROM monitordata_minute WHERE deviceaddress =" + deviceAddressNumber + " ORDER BY id DESC Limit 1";

            DataTable lastRecord = helper.GetDataTable(sql);
            
            // Watts holds channel one only; when no row exists, LastRecordDate stays
            // DateTime.MinValue and the strings stay null.
            if (lastRecord.Rows.Count > 0)
            {
                Watts = lastRecord.Rows[0]["ch1watt"].ToString();
                Voltage = lastRecord.Rows[0]["volt"].ToString();
                LastRecordDate = Convert.ToDateTime(lastRecord.Rows[0]["date"].ToString());
                Ch1Amps = lastRecord.Rows[0]["ch1amps"].ToString();
                Ch2Amps = lastRecord.Rows[0]["ch2amps"].ToString();
            }

            ChartURL = wattChartResult.ChartURL;
        }

    }
}
