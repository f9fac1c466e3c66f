/*
 * Draws one series per selected channel of each device for a day of watt readings and returns the
 * image URL. Tables in the data set are matched to ChartInfo entries by device address. Each
 * listed channel column becomes a series whose legend text comes from the matching alias column of
 * the application info table. GetChart saves the chart to memory and turns it into a URL through
 * the same MonitorDataReteiever instance that supplied the aliases.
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
	/// Builds the watt chart for the selected devices and channels
	/// </summary>
	public class WattChartBuilder
	{
	
		private DataSet dataSet = null;
		private int width;
		private int height;
		private Chart chart;
		/// <summary>
		/// Selections to draw; the first entry's ApplicationID serves the alias lookup for all of
		/// them, so the array must not be empty.
		/// </summary>
		private ChartInfo[] chartInfos;
        /// <summary>
        /// Used only for the x-axis title.
        /// </summary>
        private DateTime dateTime;
        private SeriesChartType chartDisplayType;
		
		public WattChartBuilder(DataSet ds, int chartWidth, int chartHeight, ChartInfo[] chartinfos,DateTime datetime, SeriesChartType chartType)
		{
			dataSet = ds;
			width = chartWidth;
			height = chartHeight;
			chartInfos = chartinfos;
			dateTime = datetime;
            chartDisplayType = chartType;
			
			chart = new Chart();
			chart.Palette = ChartColorPalette.Bright;			
		}

        /// <summary>
        /// Call once per builder, since each call adds its series, chart area and Default legend to
        /// the same chart again.
        /// </summary>
        public WattChartResult GetChart()
		{
            chart.Width = width;
            chart.Height = height;

			MonitorDataReteiever mdr = new MonitorDataReteiever();
			DataTable dtApplicationInfo =  mdr.GetApplicationInfoDataTable(chartInfos[0].ApplicationID);

			foreach(DataTable dt in dataSet.Tables)
			{
				foreach(ChartInfo chartInfo in chartInfos)
				{
					// Table names must equal the device address text; tables with no matching
					// selection add nothing, and a device listed twice adds its series twice.
					if(dt.TableName.ToString() == chartInfo.DeviceAddress.ToString())
					{
						// A device missing from the application info leaves this empty, and
						// indexing its first row below then throws.
						DataRow[] channelAliasRows = dtApplicationInfo.Select("deviceaddress = " + chartInfo.DeviceAddress);

						foreach(string channel in chartInfo.Channels)
						{
						
							// Channel columns such as ch1watt map to alias columns such as
							// ch1alias, which give the legend text.
							string columnAlias = channel.Replace("watt","alias"); //"ch1alias"

							Series series = new Series();
							series.LegendText = channelAliasRows[0][columnAlias].ToString();
							// X values come from the date column and y values from the channel
							// column itself.
							series.Points.DataBind(dt.Rows, "date", channel, "");
                            series.ChartType = chartDisplayType;
							series.XValueType = ChartValueType.DateTime;


							try
							{
								chart.Series.Add(series);				
							}
							catch(Exception)
							{
								throw;
							}

						}
						
						
					}
				}
			}

			

			chart.ChartAreas.Add(new ChartArea());

            chart.ChartAreas[0].AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Minutes;
            // Format T is the long time pattern, since the date already sits in the axis title.
            chart.ChartAreas[0].AxisX.LabelStyle.Format = "T";

            chart.ChartAreas[0].AxisX.LabelAutoFitStyle = LabelAutoFitStyles.None;
            chart.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.LightGray;
            chart.ChartAreas[0].AxisX.MajorGrid.LineColor = Color.LightGray;

            chart.ChartAreas[0].AxisX.MinorGrid.Enabled = false;
            chart.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Minutes;
            chart.ChartAreas[0].AxisX.MinorGrid.LineColor = Color.LightGray;
            chart.ChartAreas[0].AxisX.MinorGrid.LineDashStyle = ChartDashStyle.Dash;     
            chart.ChartAreas[0].AxisY.Title = "Watt";
            chart.ChartAreas[0].AxisY.TitleFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
            chart.ChartAreas[0].AxisX.Title = "Date (" + dateTime.ToShortDateString() + ")";
            chart.ChartAreas[0].AxisX.TitleFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
            chart.ChartAreas[0].AxisX.LabelStyle.Font = new System.Drawing.Font("Arial", 8);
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
          	
            
            string chartURL = mdr.GetImageURL(ms.ToArray());

            // Only ChartURL is filled; LegendURL stays null.
            WattChartResult result = new WattChartResult();
            result.ChartURL = chartURL;
            return result;

		}
				
	}
}
