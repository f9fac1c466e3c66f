/*
 * Draws a chart of cumulative kWh use against a straight-line target and turns the rendered image
 * into a URL. Each constructor does all the work at once. It builds a target table of running
 * totals, then walks its days and looks each one up in every table of the supplied data set to
 * build a matching running total of actual use. Both tables are kept in EstimatedData and
 * ActualData and bound to an area series and a line series. The saved image bytes go to
 * MonitorDataReteiever.GetImageURL, whose result lands in ChartUrl. One constructor covers a
 * calendar month, the other thirty days from a given date.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.UI.DataVisualization.Charting;

namespace Website.MonitorDataService.Classes
{
	/// <summary>
	/// Builds the cumulative consumption chart against the consumption target
	/// </summary>
	public class ConsumptionChartBuilder
	{   
		/// <summary>
		/// Source readings; each of its tables is searched by a text match on a days column and
		/// must also hold a kwh column.
		/// </summary>
		private DataSet dataSet = null;
		private int width;
		private int height;
		private Chart chart;
        /// <summary>
        /// Target table shared by the build methods; its days column is both the primary key and
        /// the list of days that the actual totals follow.
        /// </summary>
        private DataTable estiamteTable;
        /// <summary>
        /// Set only by the constructors, so it is ready as soon as the object exists.
        /// </summary>
        public string ChartUrl;

        private int year;
        private int month;
        /// <summary>
        /// Total target kWh for the whole period, spread evenly across its days.
        /// </summary>
        private double estimatedKwh;

        /// <summary>
        /// Same table as the target series; its rows hold running totals, not per-day amounts.
        /// </summary>
        public DataTable EstimatedData;

        /// <summary>
        /// Running totals of actual use, one row per target day, in the same order as the target
        /// rows.
        /// </summary>
        public DataTable ActualData;

		/// <summary>
		/// Month mode: mon and yr pick the calendar month, and the chart is built before the
		/// constructor returns.
		/// </summary>
		public ConsumptionChartBuilder(DataSet ds, double estimatedKWH, int chartWidth, int chartHeight, int mon, int yr)
		{
            dataSet = ds;
            width = chartWidth;
            height = chartHeight;
            chart = new Chart();
            chart.Width = width;
            chart.Height = height;
            year = yr;
            month = mon;
            estimatedKwh = estimatedKWH;

            chart.Palette = ChartColorPalette.Bright;

            ChartUrl = BuildChart();
		}

        /// <summary>
        /// Date mode: covers thirty days starting at selecteddate; year and month stay zero here
        /// because only BuildChart reads them.
        /// </summary>
        public ConsumptionChartBuilder(DataSet ds, double estimatedKWH, int chartWidth, int chartHeight, string selecteddate)
        {
            dataSet = ds;
            width = chartWidth;
            height = chartHeight;
            chart = new Chart();
            chart.Width = width;
            chart.Height = height;
            estimatedKwh = estimatedKWH;

            chart.Palette = ChartColorPalette.Bright;

            ChartUrl = BuildChartDate(selecteddate);
        }

        /// <summary>
        /// Returns the image URL and, along the way, fills EstimatedData and ActualData for the
        /// thirty-day window.
        /// </summary>
        private string BuildChartDate(string selecteddate) 
        {
            estiamteTable = new DataTable();
            
            Helpers helpers = new Helpers();

            // Columns made by name alone default to the string type, so the kwh totals are stored
            // as text.
            DataColumn dataColumnKwh = new DataColumn("kwh");
			DataColumn dataColumnDays = new DataColumn("days");

            estiamteTable.Columns.Add(dataColumnKwh);
            estiamteTable.Columns.Add(dataColumnDays);

            DataRow dataRowEstimate;

            // Window length is fixed; an estimate of 300 kWh gives 10 kWh per day and a final
            // target of 300 on day thirty.
            int days = 30;
            double kwhPerDay = estimatedKwh / days;
            
            double cumulKwh = 0;

            // Parsed with the current culture; text that does not parse throws before anything is
            // drawn.
            DateTime dateTime = DateTime.Parse(selecteddate);

            for(int i = 1; i < days + 1; i ++)
            {
                cumulKwh = cumulKwh + kwhPerDay;
                dataRowEstimate = estiamteTable.NewRow();
                // Day i is the start date plus i minus one days, so the first row is the start
                // date itself, written as yyyy-MM-dd to match the source lookup.
                var finalDate = dateTime.AddDays(i-1).ToString("yyyy-MM-dd");
                dataRowEstimate["days"] = finalDate;
                dataRowEstimate["kwh"] = cumulKwh;
                estiamteTable.Rows.Add(dataRowEstimate);
            }

            // Each day appears once, so the key holds; the clone below inherits it.
            estiamteTable.PrimaryKey = new DataColumn[] { dataColumnDays };

            this.EstimatedData = estiamteTable;

            // Retrieve the actual TABLE
            DataTable actualTable = estiamteTable.Clone();

            // Carried across days, so a day with no reading repeats the previous total and the
            // area stays flat there.
            double actualCumul = 0;

            foreach (DataRow dataRowInEstimate in estiamteTable.Rows)
            {
                DateTime current = Convert.ToDateTime(dataRowInEstimate["days"].ToString());

                string selectedDate = current.ToString("yyyy-MM-dd");
               
                // Every table is checked, so matches in several tables add together; within one
                // table only the first matching row counts.
                foreach (DataTable dt in dataSet.Tables)
                {
                    DataRow[] dataRowByDate;                    
                    dataRowByDate = dt.Select("days = '" + selectedDate + "'");
                    if (dataRowByDate.Length > 0)
                    {
                        actualCumul = actualCumul + Convert.ToDouble(dataRowByDate[0]["kwh"]);                        
                    }                    
                }

                DataRow dataRowActual;
                dataRowActual = actualTable.NewRow();                
                dataRowActual["kwh"] = actualCumul;
                dataRowActual["days"] = dataRowInEstimate["days"];

                actualTable.Rows.Add(dataRowActual);
            }


            ActualData = actualTable;

            // Actual use is drawn as a red area and the target as a line, both with date x values
            // taken from the days text.
            Series series = new Series("Actual Consumption");
			series.Points.DataBind(actualTable.Rows, "days", "kwh", null);
			series.ChartType = SeriesChartType.Area;
			series.XValueType = ChartValueType.Date;
            series.Color = Color.Red;
            series.BorderWidth = 2;

            Series series2 = new Series("Consumption Target");
			series2.Points.DataBind(estiamteTable.Rows, "days", "kwh", null);
			series2.ChartType = SeriesChartType.Line;
			series2.XValueType = ChartValueType.Date;
            series2.BorderWidth = 3;

			chart.Series.Add(series);
            chart.Series.Add(series2);

			chart.ChartAreas.Add(new ChartArea());

			// X labels read as month and day, and a dashed light-gray minor grid is switched on.
			chart.ChartAreas[0].AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
			chart.ChartAreas[0].AxisX.LabelStyle.Format = "MMM dd";
			chart.ChartAreas[0].AxisX.LabelAutoFitStyle = LabelAutoFitStyles.None;
            chart.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.LightGray;
            chart.ChartAreas[0].AxisX.MajorGrid.LineColor = Color.LightGray;
            chart.ChartAreas[0].AxisX.MinorGrid.Enabled = true;
            chart.ChartAreas[0].AxisX.MinorGrid.IntervalType = DateTimeIntervalType.Auto;
            chart.ChartAreas[0].AxisX.MinorGrid.Interval = 1;
            chart.ChartAreas[0].AxisX.MinorGrid.LineColor = Color.LightGray;
            chart.ChartAreas[0].AxisX.MinorGrid.LineDashStyle = ChartDashStyle.Dash;
            chart.ChartAreas[0].AxisX.MajorTickMark.Interval = 1;
            chart.ChartAreas[0].AxisY.Title = "KWH";
            chart.ChartAreas[0].AxisY.TitleFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
            chart.ChartAreas[0].AxisX.Title = "Date";
            chart.ChartAreas[0].AxisX.TitleFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
			chart.Legends.Add("Default");

            chart.Legends["Default"].BorderColor = System.Drawing.Color.Black;
            chart.Legends["Default"].BorderWidth = 1;
            chart.Legends["Default"].BorderDashStyle = ChartDashStyle.Solid;
            chart.Legends["Default"].LegendStyle = LegendStyle.Table;
            chart.Legends["Default"].ShadowOffset = 2;
            chart.Legends["Default"].Docking = Docking.Bottom;
            chart.Legends["Default"].Alignment = StringAlignment.Center;

            chart.Legends["Default"].Alignment = StringAlignment.Center;


            chart.BorderSkin.SkinStyle = BorderSkinStyle.None;

            // The chart is rendered to memory and only its bytes leave this class; the returned
            // string becomes ChartUrl.
            MemoryStream ms = new MemoryStream();
            chart.SaveImage(ms);

            MonitorDataReteiever mdr = new MonitorDataReteiever();
            string url = mdr.GetImageURL(ms.ToArray());

            return url;
        
        }

		/// <summary>
		/// Month version of BuildChartDate: the same two tables and chart, but one row per day of
		/// the chosen month.
		/// </summary>
		private string BuildChart()
		{
            estiamteTable = new DataTable();

            Helpers helpers = new Helpers();

            DataColumn dataColumnKwh = new DataColumn("kwh");            
			DataColumn dataColumnDays = new DataColumn("days");

			estiamteTable.Columns.Add(dataColumnKwh);
			estiamteTable.Columns.Add(dataColumnDays);

			DataRow dataRowEstimate;

            // Period length follows the month; a 31-day month turns 310 kWh into 10 kWh per day.
            int days = DateTime.DaysInMonth(year, month);
            double kwhPerDay = estimatedKwh / days;
            
			double cumulKwh = 0;
			for(int i = 1; i < days  +1 ; i ++)
			{
                cumulKwh = cumulKwh + kwhPerDay;
				dataRowEstimate = estiamteTable.NewRow();
                // Day text is built from year, NumberToString(month) and NumberToString(i) joined
                // by hyphens; it must equal the source days text exactly, or that day finds no
                // reading.
                dataRowEstimate["days"] = year + "-" + helpers.NumberToString(month) + "-" + helpers.NumberToString(i);
                dataRowEstimate["kwh"] = cumulKwh;
				estiamteTable.Rows.Add(dataRowEstimate);
			}

            estiamteTable.PrimaryKey = new DataColumn[] { dataColumnDays };

            this.EstimatedData = estiamteTable;

            // Retrieve the actual TABLE
            DataTable actualTable = estiamteTable.Clone();

            double actualCumul = 0;

            foreach (DataRow dataRowInEstimate in estiamteTable.Rows)
            {
                foreach (DataTable dt in dataSet.Tables)
                {
                    DataRow[] dataRowByDate;
                    // The lookup uses the day text stored in the row directly, so it depends on
                    // the formatting built above.
                    dataRowByDate = dt.Select("days = '" + dataRowInEstimate["days"].ToString() + "'");
                    if (dataRowByDate.Length > 0)
                    {
                        actualCumul = actualCumul + Convert.ToDouble(dataRowByDate[0]["kwh"]);                        
                    }                    
                }
                
                DataRow dataRowActual;
                dataRowActual = actualTable.NewRow();                
                dataRowActual["kwh"] = actualCumul;
                dataRowActual["days"] = dataRowInEstimate["days"];

                actualTable.Rows.Add(dataRowActual);
            }


            // Totals follow the same carry-forward rule as the date version, including sums over
            // several tables.
            ActualData = actualTable;

            Series series = new Series("Actual Consumption");
			series.Points.DataBind(actualTable.Rows, "days", "kwh", null);
			series.ChartType = SeriesChartType.Area;
			series.XValueType = ChartValueType.Date;
            series.Color = Color.Red;
            series.BorderWidth = 2;

            Series series2 = new Series("Consumption Target");
			series2.Points.DataBind(estiamteTable.Rows, "days", "kwh", null);
			series2.ChartType = SeriesChartType.Line;
			series2.XValueType = ChartValueType.Date;
            series2.BorderWidth = 3;

			chart.Series.Add(series);
            chart.Series.Add(series2);

			chart.ChartAreas.Add(new ChartArea());

			chart.ChartAreas[0].AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
			chart.ChartAreas[0].AxisX.LabelStyle.Format = "MMM dd";
			chart.ChartAreas[0].AxisX.LabelAutoFitStyle = LabelAutoFitStyles.None;
            chart.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.LightGray;
            chart.ChartAreas[0].AxisX.MajorGrid.LineColor = Color.LightGray;
            chart.ChartAreas[0].AxisX.MinorGrid.Enabled = true;
            chart.ChartAreas[0].AxisX.MinorGrid.IntervalType = DateTimeIntervalType.Auto;
            chart.ChartAreas[0].AxisX.MinorGrid.Interval = 1;
            chart.ChartAreas[0].AxisX.MinorGrid.LineColor = Color.LightGray;
            chart.ChartAreas[0].AxisX.MinorGrid.LineDashStyle = ChartDashStyle.Dash;
            chart.ChartAreas[0].AxisX.MajorTickMark.Interval = 1;
            chart.ChartAreas[0].AxisY.Title = "KWH";
            chart.ChartAreas[0].AxisY.TitleFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
            chart.ChartAreas[0].AxisX.Title = "Date";
            chart.ChartAreas[0].AxisX.TitleFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
			            chart.Legends.Add("Default");

            chart.Legends["Default"].BorderColor = System.Drawing.Color.Black;
            chart.Legends["Default"].BorderWidth = 1;
            chart.Legends["Default"].BorderDashStyle = ChartDashStyle.Solid;
            chart.Legends["Default"].LegendStyle = LegendStyle.Table;
            chart.Legends["Default"].ShadowOffset = 2;
            chart.Legends["Default"].Docking = Docking.Bottom;
            chart.Legends["Default"].Alignment = StringAlignment.Center;

            chart.Legends["Default"].Alignment = StringAlignment.Center;


            chart.BorderSkin.SkinStyle = BorderSkinStyle.None;

            MemoryStream ms = new MemoryStream();
			chart.SaveImage(ms);

            MonitorDataReteiever mdr = new MonitorDataReteiever();
            string url = mdr.GetImageURL(ms.ToArray());

            return url;
		}
	}
}
