/*
 * Renders a column chart of kWh series to an image and returns the URL where the image was stored.
 * The constructor stores the data set, size, chart selections, date format and stacking flag.
 * GetChart adds one series per selected channel, styles the axes, legend and transparency, saves
 * the image to memory and passes the bytes to GetImageURL. Tables are matched to ChartInfo entries
 * when the table name equals the device address. Channel aliases come from the application info
 * table of the first ChartInfo only. Each call to GetChart adds areas, series and a legend to the
 * same chart field.
 */
namespace Website.MonitorDataService.Classes
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Web.UI.DataVisualization.Charting;
    using System.Web.UI.WebControls;

    public class KWHChartBuilder
    {
        private Chart chart = new Chart();
        private DataSet dataSet;
        private int width;
        private int height;
        private ChartInfo[] chartInfos;
        private string dateFormat;
        private bool isStacked;

        public KWHChartBuilder(DataSet ds, int chartWidth, int chartHeight, ChartInfo[] chartinfos, string dateFormatString, bool isstacked)
        {
            this.dataSet = ds;
            this.width = chartWidth;
            this.height = chartHeight;
            this.chartInfos = chartinfos;
            this.dateFormat = dateFormatString;
            this.isStacked = isstacked;
            this.chart.Palette = ChartColorPalette.Bright;
        }

        public KWHChartResult GetChart()
        {
            // Chart specific setup
            this.chart.Width = this.width;
            this.chart.Height = this.height;

            // Get general information
            MonitorDataReteiever mr = new MonitorDataReteiever();
            // chartInfos must not be empty, because index 0 supplies the application id for every
            // device's alias lookup.
            DataTable deviceTable = mr.GetApplicationInfoDataTable(this.chartInfos[0].ApplicationID);

            DataRow[] channelAliasRows;
            var channelColumn = string.Empty;
            Series serie;

            foreach (DataTable dt in dataSet.Tables)
            {
                foreach (ChartInfo info in this.chartInfos)
                {
                    // The table name is the device address
                    if (dt.TableName == info.DeviceAddress.ToString())
                    {
                        // This selects the device's settings row; if none exists, index 0 below
                        // throws.
                        channelAliasRows = deviceTable.Select("deviceaddress = " + info.DeviceAddress);
                        foreach (string chName in info.Channels)
                        {
                            // Channel column "ch1kwh" maps to alias column "ch1alias".
                            channelColumn = chName.Replace("kwh", "alias");

                            serie = new Series();
                            serie.LegendText = channelAliasRows[0][channelColumn].ToString();
                            // X values come from "date" and Y values from the channel column for
                            // every row, and each point's LegendText is set to the column name.
                            serie.Points.DataBind(dt.Rows, "date", chName, "LegendText= " + chName);
                            if (isStacked)
                            {
                                serie.ChartType = SeriesChartType.StackedColumn;
                            }
                            else
                            {
                                serie.ChartType = SeriesChartType.Column;
                            }
                            // X values are typed as time, so the X axis formats them with
                            // dateFormat.
                            serie.XValueType = ChartValueType.Time;
                            chart.Series.Add(serie);
                        }
                    }
                }
            }

            // Build d Chart
            this.chart.ChartAreas.Add(new ChartArea());
            this.chart.ChartAreas[0].AxisX.LabelStyle.Format = this.dateFormat;

            this.chart.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.LightGray;
            this.chart.ChartAreas[0].AxisX.MajorGrid.LineColor = Color.LightGray;
            this.chart.ChartAreas[0].AxisX.LabelAutoFitMaxFontSize = 8;

            // Y-axis
            this.chart.ChartAreas[0].AxisY.Title = "KWH";
            this.chart.ChartAreas[0].AxisY.TitleFont = new Font("Arial", 10F, FontStyle.Bold);

            // X-axis
            this.chart.ChartAreas[0].AxisX.Title = "Date/Time ";
            this.chart.ChartAreas[0].AxisX.TitleFont = new Font("Arial", 10F, FontStyle.Bold);
            this.chart.ChartAreas[0].AxisX.LabelStyle.Format = this.dateFormat;

            // This runs after all series are added, so every point receives its palette colour at
            // alpha 220 out of 255.
            this.setChartTransparency(this.chart, 220);

            // Stacked charts use stacked columns and also turn on 3D rendering of the area.
            if (this.isStacked)
            {
                this.chart.ChartAreas[0].Area3DStyle.Enable3D = true;
            }

            // Add and setup chart legend
            this.chart.Legends.Add("Default");
            this.chart.Legends["Default"].BorderColor = Color.Black;
            this.chart.Legends["Default"].BorderWidth = 1;
            this.chart.Legends["Default"].BorderDashStyle = ChartDashStyle.Solid;
            this.chart.Legends["Default"].LegendStyle = LegendStyle.Table;
            this.chart.Legends["Default"].ShadowOffset = 0;
            this.chart.Legends["Default"].Docking = Docking.Bottom;
            this.chart.Legends["Default"].Alignment = StringAlignment.Center;

            this.chart.BorderSkin.SkinStyle = BorderSkinStyle.None;

            MemoryStream ms = new MemoryStream();
            try
            {
                this.chart.SaveImage(ms);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // The PNG-or-other bytes held in the stream are what GetImageURL turns into the
            // returned URL.
            string imageURL = mr.GetImageURL(ms.ToArray());

            // Create result
            KWHChartResult result = new KWHChartResult();
            result.ChartURL = imageURL;
            return result;
        }

        /* CHART Helpers *******************************************
         * 
         *********************************************************** */

        private void setChartTransparency(Chart c, byte alpha)
        {
            // Palette colours must be applied first so that each point has a concrete colour to
            // copy with the new alpha.
            c.ApplyPaletteColors();

            foreach (Series s in this.chart.Series)
            {
                foreach (DataPoint p in s.Points)
                    p.Color = Color.FromArgb(alpha, p.Color);
            }
        }
    }
}
