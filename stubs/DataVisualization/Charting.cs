// Stand-in for System.Web.UI.DataVisualization.Charting (assembly System.Web.DataVisualization), which Mono does not
// have. A plain renderer with only the members the power monitor's chart builders call: series bound to data rows,
// and SaveImage, which draws the bound points of each series (line, area or column) into a PNG of the chart's size
// with System.Drawing. Axis, legend and border settings are kept but not drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
    public enum ChartColorPalette { None, Bright }
    public enum SeriesChartType { Line, FastLine, Area, Column, StackedColumn }
    public enum ChartValueType { Auto, Date, Time, DateTime }
    public enum DateTimeIntervalType { Auto, Minutes }
    public enum LabelAutoFitStyles { None }
    public enum ChartDashStyle { Solid, Dash }
    public enum LegendStyle { Table }
    public enum Docking { Bottom }
    public enum BorderSkinStyle { None }

    public class Chart
    {
        static readonly Color[] bright = { Color.Green, Color.Blue, Color.Purple, Color.Lime, Color.Fuchsia, Color.Teal,
            Color.Orange, Color.Gray, Color.Aqua, Color.Navy, Color.Maroon, Color.Red };

        public Unit Width = Unit.Pixel(300);
        public Unit Height = Unit.Pixel(300);
        /// <summary>
        /// Palette is not read: ApplyPaletteColors and SaveImage always take colours from the
        /// bright list, whatever it is set to, while Chart picks them from the chosen palette.
        /// </summary>
        public ChartColorPalette Palette;
        public readonly List<Series> Series = new List<Series>();
        public readonly List<ChartArea> ChartAreas = new List<ChartArea>();
        public readonly LegendCollection Legends = new LegendCollection();
        public readonly BorderSkin BorderSkin = new BorderSkin();

        /// <summary>Gives each series without a colour one from the palette, and each point its series' colour.</summary>
        public void ApplyPaletteColors()
        {
            for (int i = 0; i < Series.Count; i++)
            {
                if (Series[i].Color.IsEmpty) Series[i].Color = bright[i % bright.Length];
                foreach (DataPoint p in Series[i].Points)
                    if (p.Color.IsEmpty) p.Color = Series[i].Color;
            }
        }

        /// <summary>Draws every series over one shared scale and writes the picture as PNG.</summary>
        public void SaveImage(Stream imageStream)
        {
            int w = Math.Max(1, (int)Width.Value), h = Math.Max(1, (int)Height.Value);
            var points = Series.SelectMany(s => s.Points).Where(p => !p.IsEmpty).ToList();
            double xMin = points.Count > 0 ? points.Min(p => p.XValue) : 0, xMax = points.Count > 0 ? points.Max(p => p.XValue) : 1;
            double yMax = Math.Max(StackedTop(), points.Count > 0 ? points.Max(p => p.YValue) : 0);
            double yMin = Math.Min(0, points.Count > 0 ? points.Min(p => p.YValue) : 0);
            if (xMax <= xMin) xMax = xMin + 1;
            if (yMax <= yMin) yMax = yMin + 1;
            var area = new Rectangle(40, 10, Math.Max(1, w - 50), Math.Max(1, h - 40));
            Func<double, float> X = x => (float)(area.Left + (x - xMin) / (xMax - xMin) * area.Width);
            Func<double, float> Y = y => (float)(area.Bottom - (y - yMin) / (yMax - yMin) * area.Height);
            int columns = Math.Max(1, Series.Count(s => s.ChartType == SeriesChartType.Column));
            float slot = area.Width / (float)Math.Max(1, Series.Max(s => (int?)s.Points.Count) ?? 1);

            using (var bitmap = new Bitmap(w, h))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                g.DrawRectangle(Pens.Gray, area);
                var stacked = new Dictionary<double, double>();
                int column = 0;
                for (int i = 0; i < Series.Count; i++)
                {
                    Series s = Series[i];
                    Color color = s.Color.IsEmpty ? bright[i % bright.Length] : s.Color;
                    var shown = s.Points.Where(p => !p.IsEmpty).OrderBy(p => p.XValue).ToList();
                    var line = shown.Select(p => new PointF(X(p.XValue), Y(p.YValue))).ToArray();
                    switch (s.ChartType)
                    {
                        case SeriesChartType.Column:
                        case SeriesChartType.StackedColumn:
                            float bar = s.ChartType == SeriesChartType.Column ? slot / columns : slot;
                            foreach (DataPoint p in shown)
                            {
                                double bottom = 0;
                                if (s.ChartType == SeriesChartType.StackedColumn) stacked.TryGetValue(p.XValue, out bottom);
                                float left = X(p.XValue) - slot / 2 + (s.ChartType == SeriesChartType.Column ? column * bar : 0);
                                float top = Y(bottom + p.YValue), floor = Y(bottom);
                                using (var brush = new SolidBrush(p.Color.IsEmpty ? color : p.Color))
                                    g.FillRectangle(brush, left, Math.Min(top, floor), Math.Max(1, bar - 1), Math.Abs(floor - top));
                                if (s.ChartType == SeriesChartType.StackedColumn) stacked[p.XValue] = bottom + p.YValue;
                            }
                            if (s.ChartType == SeriesChartType.Column) column++;
                            break;
                        case SeriesChartType.Area:
                            if (line.Length > 1)
                                using (var brush = new SolidBrush(Color.FromArgb(160, color)))
                                    g.FillPolygon(brush, new[] { new PointF(line[0].X, Y(0)) }.Concat(line)
                                        .Concat(new[] { new PointF(line[line.Length - 1].X, Y(0)) }).ToArray());
                            break;
                        default:
                            if (line.Length > 1)
                                using (var pen = new Pen(color, Math.Max(1, s.BorderWidth)))
                                    g.DrawLines(pen, line);
                            break;
                    }
                    // A small square per series along the bottom stands in for the legend, with no
                    // names or LegendText drawn beside it.
                    using (var brush = new SolidBrush(color))
                        g.FillRectangle(brush, area.Left + i * 14, h - 20, 10, 10);
                }
                bitmap.Save(imageStream, ImageFormat.Png);
            }
        }

        double StackedTop()
        {
            var stacked = Series.Where(s => s.ChartType == SeriesChartType.StackedColumn).SelectMany(s => s.Points)
                .Where(p => !p.IsEmpty).GroupBy(p => p.XValue).Select(x => x.Sum(p => p.YValue));
            return stacked.DefaultIfEmpty(0).Max();
        }
    }

    public class Series
    {
        public string Name;
        public string LegendText;
        public SeriesChartType ChartType = SeriesChartType.Column;
        public ChartValueType XValueType;
        public Color Color;
        public int BorderWidth = 1;
        public readonly DataPointCollection Points = new DataPointCollection();

        public Series() { }
        public Series(string name) { Name = name; }
    }

    public class DataPoint
    {
        public double XValue;
        public double YValue;
        public bool IsEmpty;
        public Color Color;
    }

    public class DataPointCollection : List<DataPoint>
    {
        /// <summary>One point per row: X from the xField column, Y from the yFields column; a null Y makes an empty point.</summary>
        public void DataBind(IEnumerable dataSource, string xField, string yFields, string otherFields)
        {
            // Every item must be a DataRow or the cast throws; Chart's DataBind also takes other
            // sources such as data readers and plain objects.
            foreach (DataRow row in dataSource)
            {
                // yFields is read as one column name and otherFields is ignored, whereas Chart's
                // DataBind takes a comma-separated list of Y fields and binds further point
                // properties from otherFields.
                object x = row[xField], y = row[yFields];
                DateTime date;
                double number;
                var p = new DataPoint { IsEmpty = y == null || y == DBNull.Value };
                if (x is DateTime) p.XValue = ((DateTime)x).ToOADate();
                else if (x is string && DateTime.TryParse((string)x, out date)) p.XValue = date.ToOADate();
                else if (x != DBNull.Value && !(x is string) && x is IConvertible) p.XValue = Convert.ToDouble(x);
                else p.XValue = Count + 1;
                if (!p.IsEmpty && double.TryParse(Convert.ToString(y), out number)) p.YValue = number;
                else p.IsEmpty = true;
                Add(p);
            }
        }
    }

    public class ChartArea
    {
        public readonly Axis AxisX = new Axis();
        public readonly Axis AxisY = new Axis();
        public readonly ChartArea3DStyle Area3DStyle = new ChartArea3DStyle();
    }

    /// <summary>
    /// Enable3D is kept, but SaveImage always draws flat.
    /// </summary>
    public class ChartArea3DStyle { public bool Enable3D; }

    public class Axis
    {
        public readonly LabelStyle LabelStyle = new LabelStyle();
        public readonly Grid MajorGrid = new Grid();
        public readonly Grid MinorGrid = new Grid();
        public readonly TickMark MajorTickMark = new TickMark();
        public int LabelAutoFitMaxFontSize;
        public LabelAutoFitStyles LabelAutoFitStyle;
        public DateTimeIntervalType IntervalType;
        public string Title;
        public Font TitleFont;
    }

    public class LabelStyle
    {
        public string Format;
        public DateTimeIntervalType IntervalType;
        public Font Font;
    }

    public class Grid
    {
        public bool Enabled = true;
        public Color LineColor;
        public ChartDashStyle LineDashStyle;
        public DateTimeIntervalType IntervalType;
        public double Interval;
    }

    public class TickMark { public double Interval; }

    public class Legend
    {
        public string Name;
        public Color BorderColor;
        public int BorderWidth;
        public ChartDashStyle BorderDashStyle;
        public LegendStyle LegendStyle;
        public int ShadowOffset;
        public Docking Docking;
        public StringAlignment Alignment;
    }

    public class LegendCollection : List<Legend>
    {
        public Legend Add(string name)
        {
            var legend = new Legend { Name = name };
            Add(legend);
            return legend;
        }

        public Legend this[string name] { get { return this.First(l => l.Name == name); } }
    }

    public class BorderSkin { public BorderSkinStyle SkinStyle; }
}
