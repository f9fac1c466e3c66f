/*
 * Pads kilowatt-hour query results so that every period has a row, then packages them for one
 * request. The constructor first has Converter replace every table in the incoming DataSet with a
 * copy holding one row per period between the start and end dates. It then flattens the padded
 * rows into a list of KWHData, builds a chart image URL from the padded set, and computes
 * summaries for the first chart's application. Converter must run before the list and chart are
 * built because it swaps the dataSet field for the padded copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SQLite;

namespace Website.MonitorDataService.Classes
{
    /// <summary>
    /// KWHResults Object
    /// </summary>
    public class KWHResults
    {
        #region Variables
        /// <summary>
        /// Leaves ChartURL, Data and DataSummery null; XML serialization of web method return types
        /// needs a public parameterless constructor.
        /// </summary>
        public KWHResults()
        {
        }
        /// <summary>
        /// Url of chart image
        /// </summary>
        public String ChartURL;

        /// <summary>
        /// Data results row (list<T>)
        /// </summary>
        public List<KWHData> Data;

        /// <summary>
        /// Datasummer Object
        /// </summary>
        public List<DataSummery> DataSummery;

        /// <summary>
        /// DataSet
        /// </summary>
        private DataSet dataSet;
        /// <summary>
        /// Period bounds and granularity that Converter reads to decide which placeholder rows to
        /// generate.
        /// </summary>
        private DateTime startDate;
        private DateTime endDate;
        private DateType dateType;
        #endregion

        #region Constructor & Support Method
        /// <summary>
        /// Generates a KWHObject
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="chartWidth"></param>
        /// <param name="chartHeight"></param>
        public KWHResults(DataSet ds, ChartInfo[] chartInfos, int chartWidth, int chartHeight, string dateFormatString, DateTime startdate, DateTime enddate, DateType datetype, bool isStacked)
        {
            // These fields must be assigned before Converter runs, since it reads startDate,
            // endDate and dateType and then overwrites dataSet with the padded copy.
            dataSet = ds;
            dateType = datetype;
            startDate = startdate;
            endDate = enddate;

            //Converts Data
            Converter(dataSet);

            //Builds the data list, one item for each period; channels without a value count as 0
            Data = new List<KWHData>();
            // Rows are appended table by table, so with several charts the list holds each
            // device's periods one after another rather than merged by date.
            foreach (DataTable table in dataSet.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    // A column the table lacks because the chart did not request that channel
                    // reads as DBNull, as does an unfilled placeholder row, and prepareData turns
                    // both into 0.
                    Func<string, double> kwh = column => prepareData(table.Columns.Contains(column) ? row[column] : DBNull.Value);
                    Data.Add(new KWHData { Ch1KWH = kwh("ch1kwh"), Ch2KWH = kwh("ch2kwh"), Aux1KWH = kwh("aux1kwh"), Aux2KWH = kwh("aux2kwh"),
                        Aux3KWH = kwh("aux3kwh"), Aux4KWH = kwh("aux4kwh"), Aux5KWH = kwh("aux5kwh"), Date = Convert.ToDateTime(row["date"]) });
                }
            }

            //Generate Chart
            KWHChartBuilder c = new KWHChartBuilder(dataSet, chartWidth, chartHeight, chartInfos, dateFormatString, isStacked);
            KWHChartResult r = c.GetChart();
            ChartURL = r.ChartURL;

            // Summaries use only the first ChartInfo's ApplicationID, so an empty chartInfos array
            // throws IndexOutOfRangeException here.
            DataSummarizer ds1 = new DataSummarizer(dataSet, PowerType.KWH, chartInfos[0].ApplicationID);
            this.DataSummery = ds1.Data;
        }

        

        /// <summary>
        /// Fills the gaps in each table of the data set with empty rows for every period
        /// </summary>
        /// <param name="ds"></param>
        private void Converter(DataSet ds)
        {

            // The padded clones go into a fresh DataSet; the caller's tables are changed only by
            // receiving a primary key.
            DataSet newds = new DataSet("FormattedDataSet");

            foreach (DataTable dataTable in ds.Tables)
            {
                TimeSpan totalTime = endDate.Subtract(startDate);

                DataTable formattedTable1 = dataTable.Clone();
                // Keying both tables on date lets LoadDataRow below match an incoming row to the
                // placeholder for the same period and overwrite it instead of appending a
                // duplicate.
                formattedTable1.PrimaryKey = new DataColumn[] { formattedTable1.Columns["date"] };

                // Duplicate dates in the source table make this assignment throw, because a
                // primary key needs unique values.
                dataTable.PrimaryKey = new DataColumn[] { dataTable.Columns["date"] };


                switch (dateType)
                {
                    case DateType.Hourly:  //minutes


                        // One row per minute; a one-hour span has TotalMinutes of 60, giving
                        // minutes 0 through 59, and a fractional span such as 60.5 adds one more
                        // row.
                        for (int minute = 0; minute < totalTime.TotalMinutes; minute++)
                        {
                            DataRow dr1 = formattedTable1.NewRow();
                            dr1["date"] = startDate.AddMinutes(minute);

                            formattedTable1.Rows.Add(dr1);
                        }

                        break;
                    case DateType.Daily: //hours

                        // One row per hour, so a 24-hour span yields 24 placeholders starting at
                        // startDate.
                        for (int hour = 0; hour < totalTime.TotalHours; hour++)
                        {
                            DataRow dr1 = formattedTable1.NewRow();
                            dr1["date"] = startDate.AddHours(hour);

                            formattedTable1.Rows.Add(dr1);
                        }

                        break;
                    case DateType.Weekly:

                        // One row per day; a seven-day span yields seven placeholders.
                        for (int day = 0; day < totalTime.TotalDays; day++)
                        {
                            DataRow dr1 = formattedTable1.NewRow();
                            dr1["date"] = startDate.AddDays(day);

                            formattedTable1.Rows.Add(dr1);
                        }

                        break;
                    case DateType.Monthly:

                        // Always twelve months from startDate regardless of endDate, matching the
                        // twelve-month window getKWHResults queries.
                        for (int month = 0; month < 12; month++)
                        {
                            DataRow dr1 = formattedTable1.NewRow();
                            dr1["date"] = startDate.AddMonths(month);

                            formattedTable1.Rows.Add(dr1);
                        }

                        break;
                    case DateType.Yearly:

                        // Counts calendar-year difference only, so a six-year span gives six rows,
                        // one per year starting at startDate.
                        int totalYears = endDate.Year - startDate.Year;

                        for (int year = 0; year < totalYears; year++)
                        {
                            DataRow dr1 = formattedTable1.NewRow();
                            dr1["date"] = startDate.AddYears(year);

                            formattedTable1.Rows.Add(dr1);
                        }

                        break;
                }

                //Load with old dataset
                foreach (DataRow row in dataTable.Rows)
                {
                    // With the primary key set, LoadDataRow finds the placeholder with the same
                    // date and overwrites its values; a source row whose date falls off the
                    // generated grid is appended as an extra row.
                    formattedTable1.LoadDataRow(row.ItemArray, LoadOption.OverwriteChanges);
                }

                //Add to dataset
                newds.Tables.Add(formattedTable1);
            }
            //set new dataset
            dataSet = newds;
        }


        /// <summary>
        /// Checks to make sure null values are 0
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private double prepareData(object value)
        {
            // Missing readings count as zero so every period yields a number for charts and sums.
            if (value == DBNull.Value)
            {
                value = 0;
            }

            return Convert.ToDouble(value);
        }

        #endregion

        /// <summary>
        /// KWHData Object
        /// </summary>
        public class KWHData
        {
            /// <summary>
            /// kWh per channel for one period; 0 where the channel was not requested or had no
            /// reading.
            /// </summary>
            public double Ch1KWH;
            public double Ch2KWH;
            public double Aux1KWH;
            public double Aux2KWH;
            public double Aux3KWH;
            public double Aux4KWH;
            public double Aux5KWH;
            public DateTime Date; //Monitor DateTime (from Unix timestamp)
        }
    }
}
