/*
 * Exposes ASMX web methods that build SQLite queries over per-minute and per-hour monitor tables,
 * run them through a shared helpers instance, and wrap the resulting DataSets in result objects
 * that render charts and summaries. Watt methods select raw channel columns over a one-hour or
 * caller-supplied window. The kWh methods aggregate per period, taking max minus min for minute
 * data and summing hourly data, and pass the window to KWHResults for gap filling. Consumption
 * methods sum daily kWh over a month. Column names, device address strings and quoted text pass
 * through SqlColumn, SqlNumber and SqlText where they are concatenated, and the helpers connection
 * is closed when the service instance is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Data;
using Website.MonitorDataService.Classes;
using System.Web.UI.DataVisualization.Charting;
using System.Web.Security;
using System.IO;
using System.Drawing.Imaging;
using System.Web.UI;
using System.Data.SQLite;


namespace Website.MonitorDataService
{
    /// <summary>
    /// Summary description for MonitorDataRetriever
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class MonitorDataReteiever : System.Web.Services.WebService
    {
        #region Constructor and Destructor
        /// <summary>
        /// Every method reaches the database through this instance; the Disposed handler closes its
        /// connection, so it must not be used after the service object is disposed.
        /// </summary>
        Helpers helpers = new Helpers();
        public MonitorDataReteiever()
        {
            //attach deconstructor
            this.Disposed += new EventHandler(MonitorDataRetriever_Disposed);
        }

        /// <summary>
        /// Wired in the constructor so the connection closes when ASP.NET disposes the service
        /// instance after a request.
        /// </summary>
        private void MonitorDataRetriever_Disposed(object sender, EventArgs e)
        {
            //Used for SQL
            helpers.CloseConnection();
        }
        #endregion

        #region Watt Methods
        [WebMethod(EnableSession = true)]
        public WattResults GetWattHour(string date, string time, int chartWidth, int chartHeight, ChartInfo[] chartInfos)
        {
            // Date and time are joined with a space and parsed with the current culture;
            // unparsable input throws FormatException.
            DateTime datetime = DateTime.Parse(date + " " + time);
            // The yyyy-MM-dd HH:mm:ss text form is what SQLite's datetime() accepts for
            // comparison.
            string formatteddatetime = string.Format("{0:yyyy-MM-dd HH:mm:ss}", datetime);
            //Final data table, which will be sent to the client side
            DataSet ds = new DataSet("FinalResults");
            string query = string.Empty;
            foreach (ChartInfo ci in chartInfos)
            {
                //Generate the query statement
                query = "SELECT ";
                foreach (String channel in ci.Channels)
                {
                    // Each channel becomes "col as col , ", so channels ch1watt and ch2watt give
                    // "SELECT ch1watt as ch1watt , ch2watt as ch2watt ,   date"; an empty channel
                    // list selects only date.
                    query = query + SqlColumn(channel) + " as " + SqlColumn(channel) + " , ";
                }
                query = query + "  date" + " FROM monitordata_minute WHERE";
                query = query + " deviceaddress = " + SqlNumber(ci.DeviceAddress);
                // Both bounds are strict, so a start of 10:00:00 returns rows after 10:00:00 and
                // before 11:00:00, excluding both endpoints.
                query = query + " AND date > datetime('" + formatteddatetime + "') ";
                query = query + " AND date < datetime('" + formatteddatetime + "','+1 hour')";

                DataTable dt = helpers.GetDataTable(query, ci.DeviceAddress);

                //move the datetime column to the front
                dt = helpers.ConvertColumnToDateTime(dt, "date");
                //Add it to the dataset
                ds.Tables.Add(dt);
            }
            return new WattResults(ds, chartInfos, chartWidth, chartHeight, datetime, SeriesChartType.FastLine);

        }

        [WebMethod(EnableSession = true)]
        public WattResults GetLastWattHour(string date, string time, int chartWidth, int chartHeight, ChartInfo[] chartInfos)
        {
            DateTime curr;
            // TryParse leaves curr at its default on failure, but Parse on the next line throws
            // for the same input, so curr is only ever used when parsing succeeded.
            DateTime.TryParse(date + " " + time, out curr);
            DateTime datetime = DateTime.Parse(date + " " + time);
            DataSet ds = new DataSet("FinalResults");
            string query = string.Empty;
            foreach (ChartInfo ci in chartInfos)
            {
                String formatted = string.Format("{0:yyyy-MM-dd HH:mm:ss}", curr);
                query = "SELECT ";

                foreach (String channel in ci.Channels)
                {
                    query = query + SqlColumn(channel) + " as " + SqlColumn(channel) + " , ";
                }

                query = query + " date" + " FROM monitordata_minute WHERE deviceaddress = " + SqlNumber(ci.DeviceAddress);
                // Only a lower bound: rows newer than one hour before the given time, including
                // any later than that time.
                query = query + " AND datetime(date) > datetime('" + formatted + "','-1 hour')";

                DataTable dt = helpers.GetDataTable(query, ci.DeviceAddress.ToString());

                //move the datetime column to the front
                dt = helpers.ConvertColumnToDateTime(dt, "date");
                try
                {
                    ds.Tables.Add(dt);
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
            return new WattResults(ds, chartInfos, chartWidth, chartHeight, datetime, SeriesChartType.FastLine);

        }


        [WebMethod(EnableSession = true)]
        public WattResults GetLastWatt(string pgSQLInterval, int chartWidth, int chartHeight, ChartInfo[] chartInfos, string chartType)
        {
            //Convert string chart type to a SerieChart type
            chartType = chartType.ToUpper();

            SeriesChartType charttype;

            // Matching ignores case because of the ToUpper above; any other value, such as "pie",
            // falls back to FastLine like LINE, and a null chartType throws at ToUpper.
            switch (chartType)
            {
                case "LINE":
                    charttype = SeriesChartType.FastLine;
                    break;
                case "COLUMN":
                    charttype = SeriesChartType.Column;
                    break;
                case "AREA":
                    charttype = SeriesChartType.Area;
                    break;
                default:
                    charttype = SeriesChartType.FastLine;
                    break;
            }


            // Captured once so every device's query shares the same cutoff.
            DateTime now = DateTime.Now;
            DataSet ds = new DataSet("Results");
            String query = string.Empty;
            foreach (ChartInfo ci in chartInfos)
            {
                String formatted = string.Format("{0:yyyy-MM-dd HH:mm:ss}", now);
                query = "SELECT ";

                foreach (String channel in ci.Channels)
                {
                    query = query + SqlColumn(channel) + " as " + SqlColumn(channel) + " , ";
                }

                query = query + " date" + " FROM monitordata_minute WHERE deviceaddress = " + SqlNumber(ci.DeviceAddress);
                // The interval text becomes a SQLite date modifier after a minus sign, so "2
                // hours" yields datetime('…','-2 hours'); SqlText doubles quotes so the value
                // stays inside the literal.
                query = query + " AND datetime(date) > datetime( '" + formatted + "','-" + SqlText(pgSQLInterval) + "');";

                DataTable dt = helpers.GetDataTable(query, ci.DeviceAddress);

                //move the datetime column to the front
                dt = helpers.ConvertColumnToDateTime(dt, "date");

                ds.Tables.Add(dt);
            }
            return new WattResults(ds, chartInfos, chartWidth, chartHeight, now, charttype);

        }
        #endregion

        #region KWHMethods
        /// <summary>
        /// Builds one aggregated kWh table per ChartInfo for the window and bucket size of
        /// dateType. The date strings are reassigned identically on each iteration because datetime
        /// and dateType do not change; with an empty chartInfos they stay empty and the Parse after
        /// the loop throws.
        /// </summary>
        private KWHResults getKWHResults(DateTime datetime, DateType dateType, ChartInfo[] chartInfos, 
            int chartWidth, int chartHeight, bool isStacked)
        {
            //Final data table, which will be sent to the client side
            DataSet ds = new DataSet("FinalResults");
            string dateString = string.Empty;
            string endDateString = string.Empty;
            string dateFormatString = string.Empty;
            string responseDateString = string.Empty;
            string responseDateFormatString = string.Empty;


            foreach (ChartInfo ci in chartInfos)
            {
                // dateFormatString is the SQLite strftime pattern used for bucketing and range
                // tests, while responseDateFormatString is a .NET format passed on for chart
                // labels.
                switch (dateType)
                {
                    case DateType.Hourly:
                        //Response String
                        responseDateFormatString = "T";

                        //Date Formats (SQLite)
                        dateFormatString = "%Y-%m-%d %H:%M";
                        responseDateString = "%Y-%m-%d %H:%M";

                        //Dates
                        dateString = String.Format("{0:yyyy-MM-dd HH:mm:ss}", datetime);
                        // Hourly window is one hour from datetime, bucketed per minute.
                        endDateString = String.Format("{0:yyyy-MM-dd HH:mm:ss}", datetime.AddHours(1));
                        break;
                    case DateType.Daily:
                        //Response String
                        responseDateFormatString = "T";

                        //Date Formats (SQLite)
                        dateFormatString = "%Y-%m-%d %H:00";
                        responseDateString = "%Y-%m-%d %H:00";

                        //Dates
                        dateString = String.Format("{0:yyyy-MM-dd HH}", datetime) + ":00:00";
                        // Start is truncated to the hour and the end is 24 hours later, so 09:37
                        // gives 09:00:00 through 09:00:00 the next day.
                        endDateString = String.Format("{0:yyyy-MM-dd HH}", datetime.AddDays(1)) + ":00:00";
                        break;
                    case DateType.Weekly:
                        //Response String
                        responseDateFormatString = "MMM dd";

                        //Date Formats (SQLite)
                        dateFormatString = "%Y-%m-%d";
                        responseDateString = "%Y-%m-%d";

                        //Dates
                        dateString = String.Format("{0:yyyy-MM-dd}", datetime);
                        // Seven-day window bucketed by calendar day.
                        endDateString = String.Format("{0:yyyy-MM-dd}", datetime.AddDays(7));
                        break;
                    case DateType.Monthly:
                        //Response String
                        responseDateFormatString = "MMMM";
                        //Date Formats (SQLite)
                        dateFormatString = "%Y-%m";
                        responseDateString = "%Y-%m";

                        //Dates
                        dateString = String.Format("{0:yyyy-MM-dd}", datetime);
                        // Twelve months from datetime, bucketed by year and month, matching the
                        // twelve placeholder rows KWHResults generates.
                        endDateString = String.Format("{0:yyyy-MM-dd}", datetime.AddMonths(12));
                        break;
                    case DateType.Yearly:
                        //Response String
                        responseDateFormatString = "yyyy";
                        //Date Formats (SQLite)
                        dateFormatString = "%Y-01-01 00:00:00";
                        // This pattern maps every timestamp to the first instant of its year, so
                        // grouping yields one row per year over a six-year window.
                        responseDateString = "%Y-01-01 00:00:00";

                        //Dates
                        dateString = String.Format("{0:yyyy-MM-dd}", datetime);
                        endDateString = String.Format("{0:yyyy-MM-dd}", datetime.AddYears(6));
                        break;
                }

                //Generate the query statement
                string query = string.Empty;
                query += "SELECT ";
                foreach (String channel in ci.Channels)
                {
                    if (dateType == DateType.Hourly)
                    {
                        // Minute data takes the spread between the largest and smallest reading in
                        // each minute bucket; other granularities sum the hourly rows in each
                        // bucket.
                        query = query + "max(" + SqlColumn(channel) + ")" + " - min(" + SqlColumn(channel) + ")" + " as " + SqlColumn(channel) + ", ";
                    }
                    else
                    {
                        query = query + "sum(" + SqlColumn(channel) + ")" + " as " + SqlColumn(channel) + ", ";
                    }
                }

                // The date column holds the bucket label text, which ConvertColumnToDateTime later
                // turns into DateTime values.
                query = query + " " +
                                " strftime('" + dateFormatString + "', date) as date ";

                if (dateType == DateType.Hourly)
                {
                    query += " FROM monitordata_minute WHERE ";
                }
                else
                {
                    query += " FROM monitordata_hourly WHERE ";
                }

                // Both sides pass through the same strftime pattern, so buckets are compared
                // rather than exact times: the start bucket is included and the end bucket
                // excluded, e.g. Weekly covers day D through D+6 and skips D+7.
                query = query + "strftime('" + dateFormatString + "', date) >= strftime('" + dateFormatString + "',  '" + dateString + "') AND ";
                query = query + "strftime('" + dateFormatString + "', date) < strftime('" + dateFormatString + "',  '" + endDateString + "') ";

                query = query + "AND deviceaddress=" + SqlNumber(ci.DeviceAddress) + " ";
                // responseDateString equals dateFormatString in every case, so grouping and
                // ordering use the same buckets.
                query = query + "GROUP BY strftime('" + responseDateString + "', date) ";
                query = query + "ORDER BY strftime('" + dateFormatString + "', date);";

                //Do not query if there are no channels
                if (ci.Channels.Length > 0)
                {
                    // Charts with no channels are skipped, so ds can hold fewer tables than
                    // chartInfos while KWHResults still reads chartInfos[0].
                    DataTable dt = helpers.ConvertColumnToDateTime(helpers.GetDataTable(query, ci.DeviceAddress), "date");
                    //Add it to the dataset
                    ds.Tables.Add(dt);
                }
            }
            // The SQL date strings are parsed back so KWHResults generates placeholders on the
            // same boundaries as the bucket labels, e.g. the truncated hour for Daily.
            DateTime start = DateTime.Parse(dateString);
            DateTime end = DateTime.Parse(endDateString);
            KWHResults r = new KWHResults(ds, chartInfos, chartWidth, chartHeight, responseDateFormatString, start, end,dateType, isStacked);
            return r;

        }



        /// <summary>
        /// Returns kWh for one chart from the day after today minus subtractDays through today;
        /// subtractDays of 1 buckets by hour with Daily gap filling, and any other value buckets by
        /// day with Weekly gap filling.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public KWHResults GetDaysKWH(ChartInfo chartInfo, int chartWidth, int chartHeight, int subtractDays)
        {
            DateTime dtToday = DateTime.Now;
            DateTime dtPrevious = DateTime.Now.Subtract(new TimeSpan(subtractDays, 0, 0, 0));
            string endDateString = String.Format("{0:yyyy-MM-dd}", dtToday);
            string dateString = String.Format("{0:yyyy-MM-dd}", dtPrevious);


            //Date Formats (SQLite)
            string dateFormatString = "%Y-%m-%d 00:00:00";
            //Response String
            string responseDateFormatString = "MMM dd";
            DateType dateType = DateType.Weekly;
            // Example: subtractDays 1 covers today only, in hourly buckets labelled with the time.
            if (subtractDays == 1)
            {
                dateFormatString = "%Y-%m-%d %H:00:00";
                //Response String
                responseDateFormatString = "T";
                dateType = DateType.Daily;
            }

            //Generate the query statement
            string query = string.Empty;
            query += "SELECT ";
            foreach (String channel in chartInfo.Channels)
            {
                if (dateFormatString == "minute")
                {
                    query = query + "max(" + SqlColumn(channel) + ")" + " - min(" + SqlColumn(channel) + ")" + " as " + SqlColumn(channel) + ", ";
                }
                else
                {
                    query = query + "sum(" + SqlColumn(channel) + ")" + " as " + SqlColumn(channel) + ", ";
                }
            }

            query = query + " " +
                            " strftime('" + dateFormatString + "', date) as date ";


            query += " FROM monitordata_hourly WHERE ";

            // This is a text comparison: "YYYY-MM-DD" sorts before "YYYY-MM-DD 00:00:00" because
            // it is a prefix, so > skips the dtPrevious day and <= still keeps today.
            query = query + "date(date) > strftime('" + dateFormatString + "',  '" + dateString + "') AND ";
            query = query + "date(date) <= strftime('" + dateFormatString + "',  '" + endDateString + "') ";

            query = query + "AND deviceaddress=" + SqlNumber(chartInfo.DeviceAddress) + " ";
            // Grouping by the format string gives one row per day, or per hour when subtractDays
            // is 1.
            query = query + "GROUP BY strftime('" + dateFormatString + "', date) ";
            query = query + "ORDER BY strftime('" + dateFormatString + "', date);";


            DataSet ds = new DataSet("FinalResults");
            DataTable dt1 = helpers.ConvertColumnToDateTime(helpers.GetDataTable(query, chartInfo.DeviceAddress.ToString()), "date");
            ds.Tables.Add(dt1);

            // KWHResults takes an array and reads its first element, so the single chart is
            // wrapped.
            ChartInfo[] charts = new ChartInfo[] { chartInfo };
            // The periods run from the day after dtPrevious through today, as the query selects them.
            KWHResults r = new KWHResults(ds, charts, chartWidth, chartHeight, responseDateFormatString, dtPrevious.Date.AddDays(1), dtToday.Date.AddDays(1), dateType, false);

            return r;

        }

        [WebMethod(EnableSession = true)]
        public KWHResults GetHourlyKWH(string date, string hour, int chartWidth, int chartHeight, ChartInfo[] chartInfos, bool isStacked)
        {
            // The date parses to midnight and the hour is added, so hour "14" starts the window at
            // 14:00; a non-numeric hour throws in Convert.ToInt32.
            DateTime datetime = DateTime.Parse(date);
            datetime = datetime.AddHours(Convert.ToInt32(hour));
            KWHResults results = getKWHResults(datetime, DateType.Hourly, chartInfos, chartWidth, chartHeight, isStacked);
            return results;
        }
        [WebMethod(EnableSession = true)]
        public KWHResults GetDailyKWH(string date, int chartWidth, int chartHeight, ChartInfo[] chartInfos, bool isStacked)
        {
            DateTime datetime = DateTime.Parse(date);
            KWHResults results = getKWHResults(datetime, DateType.Daily, chartInfos, chartWidth, chartHeight, isStacked);
            return results;

        }

        [WebMethod(EnableSession = true)]
        public KWHResults GetWeeklyKWH(string date, int chartWidth, int chartHeight, ChartInfo[] chartInfos, bool isStacked)
        {
            DateTime datetime = DateTime.Parse(date);
            // Starting five days back with a seven-day window covers from five days before the
            // given day through the day after it, e.g. day D yields D-5 to D+1.
            KWHResults results = getKWHResults(datetime.Subtract(new TimeSpan(5,0,0,0)), DateType.Weekly, chartInfos, chartWidth, chartHeight, isStacked);

            return results;

        }

        [WebMethod(EnableSession = true)]
        public KWHResults GetMonthlyKWH(string date, int chartWidth, int chartHeight, ChartInfo[] chartInfos, bool isStacked)
        {
            DateTime datetime = DateTime.Parse(date);
            // The window covers twelve months beginning at the parsed date.
            KWHResults results = getKWHResults(datetime, DateType.Monthly, chartInfos, chartWidth, chartHeight, isStacked);

            return results;

        }

        [WebMethod(EnableSession = true)]
        public KWHResults GetYearlyKWH(int chartWidth, int chartHeight, ChartInfo[] chartInfos, bool isStacked)
        {
            // Yearly charts always start from this fixed date and span six yearly buckets.
            DateTime datetime = DateTime.Parse("01/01/2009");
            KWHResults results = getKWHResults(datetime, DateType.Yearly, chartInfos, chartWidth, chartHeight, isStacked);
            return results;

        }
        #endregion

        #region Application Information Methods
        /// <summary>
        /// Get's an application info object containing real-time information
        /// </summary>
        /// <param name="applicationID"></param>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        public ApplicationInfo GetApplicationInfo(string applicationID)
        {
            // Differs from GetApplicationInfoAll only in the false flag passed to ApplicationInfo.
            DataTable dt = GetApplicationInfoDataTable(applicationID);
            //Returns result
            return new ApplicationInfo(dt,false);
        }

        /// <summary>
        /// Gets the application info that contains all its realtime and settings infomration
        /// </summary>
        /// <param name="applicationID"></param>
        /// <returns></returns>
        public ApplicationInfo GetApplicationInfoAll(string applicationID)
        {
            // Not marked WebMethod, so it is callable from server code but not exposed by the
            // service.
            DataTable dt = GetApplicationInfoDataTable(applicationID);
            return new ApplicationInfo(dt, true);
        }

        /// <summary>
        /// Gets all the channels and the device address 
        /// </summary>
        /// <param name="applicationID"></param>
        /// <returns></returns>
        public DataTable GetApplicationInfoDataTable(string applicationID)
        {
            DataTable dt = helpers.GetApplicationInfos(applicationID);

            return dt;

        }
        #endregion

        #region Consumption Details
        /// <summary>
        /// Builds a month consumtpion object based on data given
        /// </summary>
        /// <param name="applicationID"></param>
        /// <param name="target"></param>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <param name="chartWidth"></param>
        /// <param name="chartHeight"></param>
        /// <returns></returns>
       [WebMethod(EnableSession = true)]
        public ConsumptionResult GetConsumtion(string applicationID, double target, int month, int year, int chartWidth, int chartHeight)
        {
           
            //Reteiev DeviceAddress
            string query = "SELECT * FROM applicationinfo WHERE applicationid ='" + SqlText(applicationID) + "';";

            // Each applicationinfo row for the application adds one SELECT to the batch below; the
            // id is quoted through SqlText.
            DataTable dt = helpers.GetDataTable(query);

            //Get days in  month
            int days = DateTime.DaysInMonth(year, month);

            string dateQuery = string.Empty;

            // Chooses which kWh column or sum of columns to total; any other panel type keeps the
            // sum(ch1kwh) default.
            TotalPanelType tpt = helpers.GetTotalPanelType(applicationID);
            string watts = "sum(ch1kwh)";

            switch (tpt)
            {
                case TotalPanelType.CH1:
                    watts = "sum(ch1kwh)";
                    break;
                case TotalPanelType.CH2:
                    watts = "sum(ch2kwh)";
                    break;
                case TotalPanelType.CH1CH2:
                    watts = "sum(ch1kwh+ch2kwh)";
                    break;
            }

            //monthHelper added to allow for the month to be double digited. This is due to tostring helper only returning 
            //the number itself instead of the added 0's required for SQLite. 
            string monthHelper = helpers.NumberToString(month);

            //Run through the query based on how many if there are more then 1)
            //Yerah, I should use a string builder object instead, but this is really simple. 
            foreach (DataRow row in dt.Rows)
            {
                // The address comes from the database and is converted to int, so only a number is
                // concatenated.
                int deviceAddress = Convert.ToInt32(row["deviceaddress"]);
                //Query here. 
                dateQuery = dateQuery + " SELECT  " + watts + " as kwh,  strftime('%Y-%m-%d',date) as days ";
                               dateQuery = dateQuery + " FROM monitordata_hourly  WHERE date(date) BETWEEN  ";
                               // BETWEEN includes both ends, so month 2 in a 28-day year covers
                               // the 1st through the 28th.
                               dateQuery = dateQuery + " date('" + year + "-" + monthHelper  + "-01') AND  date('" + year +"-" + monthHelper  + "-" + days + "')";
                               dateQuery = dateQuery + " AND deviceaddress = " + deviceAddress;
                               // Statements end with semicolons and are concatenated, so
                               // GetDataSet receives one statement per device row, or an empty
                               // string when none exist.
                               dateQuery = dateQuery + " GROUP BY days ORDER BY days ASC;";
            }

            DataSet ds = helpers.GetDataSet(dateQuery);

            foreach (DataTable d in ds.Tables)
            {
                d.PrimaryKey = new DataColumn[] { d.Columns["date"] };
            }
            ConsumptionResult cr = new ConsumptionResult(applicationID,ds, target, chartWidth, chartHeight, month, year);
            return cr;
        }


       [WebMethod(EnableSession = true)]
       public ConsumptionResult GetConsumtionDate(string applicationID, double target, string selecteddate, int chartWidth, int chartHeight)
       {  
            //Get primary device
            string channel = "";
            // Returns the primary device's row and its channel name through the out parameter.
            DataRow dr = helpers.GetPrimaryDeviceInfo(applicationID, out channel);

            int deviceaddress = Convert.ToInt32(dr["deviceaddress"]);
           
            return GetConsumtionByChannelDate(applicationID, deviceaddress, channel, target, selecteddate, chartWidth, chartHeight);

       }

    

        [WebMethod(EnableSession = true)]
        public ConsumptionResult GetConsumtionByChannelDate(string applicationID, int deviceaddress, string channel, double target, string selecteddate, int chartWidth, int chartHeight)
        {
            string datequery = string.Empty;

            // Reparsing and reformatting gives SQLite a yyyy-MM-dd HH:mm:ss string whatever form
            // the caller sent.
            DateTime dt1 = DateTime.Parse(selecteddate);
            string date = String.Format("{0:yyyy-MM-dd HH:mm:ss}", dt1);

            //Yerah, I should use a string builder object instead, but this is really simple. 
            //Query here. 
            datequery = datequery + " SELECT  sum(" + SqlColumn(channel) + ") as kwh,  strftime('%Y-%m-%d',date) as days ";
                       datequery = datequery + " FROM monitordata_hourly  WHERE date(date) BETWEEN  ";
                       // BETWEEN includes both ends, so a start on the 10th of a 30-day month
                       // covers 31 days, through the 10th of the next month.
                       datequery = datequery + " date('" + date + "') AND  date('" + date + "','+1 month')";
                       // deviceaddress is an int parameter, so only digits reach the query; the
                       // channel name passes through SqlColumn above.
                       datequery = datequery + " AND deviceaddress = " + deviceaddress;
                       datequery = datequery + " GROUP BY days ORDER BY days ASC;";

            DataSet ds = helpers.GetDataSet(datequery);

            foreach (DataTable d in ds.Tables)
            {
                d.PrimaryKey = new DataColumn[] { d.Columns["date"] };
            }
            ConsumptionResult cr = new ConsumptionResult(applicationID, ds, target, chartWidth, chartHeight, selecteddate);
            return cr;
        }
        #endregion

        #region Misc Methods
        /// <summary>
        /// Gets the current watts consumed
        /// </summary>
        /// <param name="applicationID"></param>
        /// <returns></returns>
        [WebMethod(EnableSession = true)]
        public double GetCurrentWatt(string applicationID)
        {
            //Reteiev DeviceAddress
            DataTable dt = GetApplicationInfoDataTable(applicationID);
            // Uses the first application info row; an application with no rows throws here.
            DataRow dr = dt.Rows[0];

            int deviceAddress = Convert.ToInt32(dr["deviceaddress"]);

            // The highest id gives the latest inserted row, and only channel 1 watts are read.
            string query = "SELECT ch1watt FROM monitordata_minute Where deviceaddress = " + deviceAddress + " ORDER BY id DESC LIMIT 1";
            DataTable resultsTable = helpers.GetDataTable(query);

            // A device with no minute data leaves the table empty and this indexer throws.
            return Convert.ToDouble(resultsTable.Rows[0]["ch1watt"]);
        }



        [WebMethod(EnableSession = true)]
        public ChannelSummary GetSummary(string applicationID, Channel channel)
        {
            ChannelSummary cs = new ChannelSummary(applicationID, channel);
            return cs;
        }


        #endregion
        #region Helper Methods

        /// <summary>
        /// Serves the generated chart
        /// </summary>
        /// <param name="imageBytes"></param>
        /// <returns></returns>
        public string GetImageURL(Byte[] imageBytes)
        {
            // A new GUID keys the cached image, so concurrent charts never share an entry.
            String guid = Guid.NewGuid().ToString();

            Uri currentURL = this.Context.Request.Url;

            // For a local path ending in "/svc/page.asmx", the file name is "page.asmx", and
            // cutting the absolute URI at its last occurrence leaves the folder ending "/svc/",
            // dropping any query string too.
            String fileName = System.IO.Path.GetFileName(currentURL.LocalPath);

            //Return the url of the image
            int pos = currentURL.AbsoluteUri.LastIndexOf(fileName);

            String folderUrl = currentURL.AbsoluteUri.Remove(pos);

            //Build URL
            String imageUrl = folderUrl + "chart.ashx?ID=" + guid;
            //Cache image
            HttpRuntime.Cache.Add(guid, imageBytes, null, DateTime.Now.AddMinutes(2), System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.Normal, null);

            //return URL
            return imageUrl;
        }

        /// <summary>
        /// Keeps only letters, digits and underscores of a column name
        /// </summary>
        private static string SqlColumn(string name)
        {
            // Strips everything but letters, digits and underscores, so "ch1-kwh" becomes
            // "ch1kwh"; null becomes an empty string.
            if (name == null) return string.Empty;
            return new string(name.Where(ch => char.IsLetterOrDigit(ch) || ch == '_').ToArray());
        }

        /// <summary>
        /// Keeps only the digits of a numeric value
        /// </summary>
        private static string SqlNumber(string value)
        {
            if (value == null) return string.Empty;
            // Keeps only digit characters, so "12a3" becomes "123" and "-5" becomes "5".
            return new string(value.Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// Escapes a value placed inside a quoted SQL string
        /// </summary>
        private static string SqlText(string value)
        {
            if (value == null) return string.Empty;
            // Doubling single quotes, so "it's" becomes "it''s", keeps the value inside a
            // single-quoted SQL literal; it is only meaningful there.
            return value.Replace("'", "''");
        }
        #endregion

    }
}
