// Stand-in for System.Windows.Forms.DataVisualization.Charting, whose Mono build is an
// unimplemented skeleton. It holds only the members that Form1 calls and draws a plain line chart.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Line }

    public enum ChartValueType { Int32, Double }

    public class LabelStyle
    {
        public Color ForeColor { get; set; } = Color.Black;
    }

    public class Grid
    {
        public Color LineColor { get; set; } = Color.Gray;
    }

    public class Axis
    {
        public string Title { get; set; } = "";
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Grid MajorGrid { get; } = new Grid();
        // NaN means the range is taken from the data.
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
    }

    public class ChartArea
    {
        // The name only matches the real constructor; Form1 reaches the area by index.
        public ChartArea(string name)
        {
        }

        public Color BackColor { get; set; } = Color.White;
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
    }

    public class Series
    {
        public Series(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public SeriesChartType ChartType { get; set; }
        public ChartValueType XValueType { get; set; }
        public ChartValueType YValueType { get; set; }
        public Color Color { get; set; } = Color.Blue;
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    /// <summary>
    /// The points of a series; the chart that holds the series repaints when they change.
    /// </summary>
    public class DataPointCollection : ObservableCollection<PointF>
    {
        public void AddXY(double x, double y)
        {
            Add(new PointF((float)x, (float)y));
        }
    }

    public class SeriesCollection : KeyedCollection<string, Series>
    {
        internal Control Owner;

        protected override string GetKeyForItem(Series item)
        {
            return item.Name;
        }

        protected override void InsertItem(int index, Series item)
        {
            item.Points.CollectionChanged += (sender, e) => Owner.Invalidate();
            base.InsertItem(index, item);
        }
    }

    public class Chart : Control
    {
        private const int GridLines = 5;

        public Chart()
        {
            DoubleBuffered = true;
            Series = new SeriesCollection { Owner = this };
        }

        public List<ChartArea> ChartAreas { get; } = new List<ChartArea>();
        public SeriesCollection Series { get; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ChartArea ca = ChartAreas[0];
            Graphics g = e.Graphics;
            // Room on the left and below for the tick labels and the axis titles.
            RectangleF plot = new RectangleF(60, 10, Width - 75, Height - 55);
            using (Brush back = new SolidBrush(ca.BackColor))
                g.FillRectangle(back, plot);

            List<PointF> all = Series.SelectMany(s => s.Points).ToList();
            double xMin = Limit(ca.AxisX.Minimum, all.Select(p => p.X).DefaultIfEmpty(0).Min());
            double xMax = Limit(ca.AxisX.Maximum, all.Select(p => p.X).DefaultIfEmpty(1).Max());
            double yMin = Limit(ca.AxisY.Minimum, 0);
            double yMax = Limit(ca.AxisY.Maximum, all.Select(p => p.Y).DefaultIfEmpty(1).Max());
            // An empty span would divide by zero, so the axis is then one unit long.
            if (xMax <= xMin)
                xMax = xMin + 1;
            if (yMax <= yMin)
                yMax = yMin + 1;

            for (int i = 0; i <= GridLines; i++)
            {
                float x = plot.Left + plot.Width * i / GridLines;
                float y = plot.Bottom - plot.Height * i / GridLines;
                using (Pen px = new Pen(ca.AxisX.MajorGrid.LineColor), py = new Pen(ca.AxisY.MajorGrid.LineColor))
                {
                    g.DrawLine(px, x, plot.Top, x, plot.Bottom);
                    g.DrawLine(py, plot.Left, y, plot.Right, y);
                }
                DrawText(g, (xMin + (xMax - xMin) * i / GridLines).ToString("0.#"), ca.AxisX, x, plot.Bottom + 10, 0);
                DrawText(g, (yMin + (yMax - yMin) * i / GridLines).ToString("0.#"), ca.AxisY, plot.Left - 20, y, 0);
            }
            DrawText(g, ca.AxisX.Title, ca.AxisX, plot.Left + plot.Width / 2, plot.Bottom + 30, 0);
            DrawText(g, ca.AxisY.Title, ca.AxisY, 15, plot.Top + plot.Height / 2, -90);

            foreach (Series s in Series.Where(s => s.Points.Count > 1))
            {
                PointF[] line = s.Points.Select(p => new PointF(
                    plot.Left + (float)((p.X - xMin) / (xMax - xMin)) * plot.Width,
                    plot.Bottom - (float)((p.Y - yMin) / (yMax - yMin)) * plot.Height)).ToArray();
                using (Pen pen = new Pen(s.Color, 2))
                    g.DrawLines(pen, line);
            }
        }

        private static double Limit(double set, double fromData)
        {
            return double.IsNaN(set) ? fromData : set;
        }

        /// <summary>
        /// Draws text centred on (x, y), turned by angle degrees.
        /// </summary>
        private void DrawText(Graphics g, string text, Axis axis, float x, float y, float angle)
        {
            g.TranslateTransform(x, y);
            g.RotateTransform(angle);
            using (Brush brush = new SolidBrush(axis.LabelStyle.ForeColor))
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                g.DrawString(text, Font, brush, 0, 0, format);
            g.ResetTransform();
        }
    }
}
