// Stand-in for DevExpress.XtraCharts: a WinForms control drawing bar series from a bound list, with titles and print preview.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraCharts.Printing {
    public enum PrintSizeMode { None, Stretch, Zoom }
}

namespace DevExpress.XtraCharts {
    using DevExpress.XtraCharts.Printing;

    public enum ViewType { Bar }
    public enum SeriesPointKey { Argument, Value_1 }
    public enum SortingMode { None, Ascending, Descending }

    public class MultilineTitle {
        public string[] Lines { get; set; }
        public string Text {
            get { return Lines == null ? "" : string.Join(Environment.NewLine, Lines); }
            set { Lines = value == null ? null : value.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None); }
        }
    }

    public class ChartTitle : MultilineTitle {
        public ChartTitle() {
            Font = new Font(FontFamily.GenericSansSerif, 14f);
            TextColor = Color.FromArgb(64, 64, 64);
        }
        public Font Font { get; set; }
        public Color TextColor { get; set; }
    }

    public class Legend {
        public bool Visible { get; set; } = true;
    }

    public class AxisRange {
        public bool SideMarginsEnabled { get; set; } = true;
    }

    public class Axis {
        public bool Reverse { get; set; }
        public AxisRange Range { get; } = new AxisRange();
    }

    public class XYDiagram {
        public bool Rotated { get; set; }
        public bool EnableScrolling { get; set; }
        public bool EnableZooming { get; set; }
        public Axis AxisX { get; } = new Axis();
    }

    public class NumericOptions {
        public int Precision { get; set; } = 2;
        internal string Format(double value) {
            return value.ToString("0." + new string('#', Math.Max(0, Precision)), CultureInfo.CurrentCulture);
        }
    }

    public class PointOptions {
        public NumericOptions ValueNumericOptions { get; } = new NumericOptions();
    }

    public class ChartOptionsPrint {
        public PrintSizeMode SizeMode { get; set; }
    }

    public class SeriesCollection : Collection<Series> {
        internal event EventHandler Changed;
        protected override void InsertItem(int index, Series item) {
            base.InsertItem(index, item);
            item.Changed += OnSeriesChanged;
            OnSeriesChanged(item, EventArgs.Empty);
        }
        protected override void RemoveItem(int index) {
            this[index].Changed -= OnSeriesChanged;
            base.RemoveItem(index);
            OnSeriesChanged(this, EventArgs.Empty);
        }
        void OnSeriesChanged(object sender, EventArgs e) {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }

    public class Series {
        object dataSource;
        /// <summary>
        /// The view type is ignored in this stub, so every series is drawn as bars. DevExpress
        /// instead builds a series view of the given type.
        /// </summary>
        public Series(string name, ViewType viewType) {
            Name = name;
        }
        /// <summary>
        /// Name is internal in this stub, whereas DevExpress exposes it as a public property.
        /// </summary>
        internal string Name { get; set; }
        internal event EventHandler Changed;
        public string ArgumentDataMember { get; set; }
        public List<string> ValueDataMembers { get; } = new List<string>();
        public SeriesPointKey SeriesPointsSortingKey { get; set; }
        public SortingMode SeriesPointsSorting { get; set; }
        public PointOptions LegendPointOptions { get; } = new PointOptions();
        public object DataSource {
            get { return dataSource; }
            set {
                IBindingList old = dataSource as IBindingList;
                if (old != null) old.ListChanged -= OnListChanged;
                dataSource = value;
                IBindingList list = value as IBindingList;
                if (list != null) list.ListChanged += OnListChanged;
                RaiseChanged();
            }
        }
        void OnListChanged(object sender, ListChangedEventArgs e) {
            RaiseChanged();
        }
        internal void RaiseChanged() {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        // The points drawn: one per element of the data source that has a value, sorted as set.
        internal List<KeyValuePair<string, double>> GetPoints() {
            List<KeyValuePair<string, double>> points = new List<KeyValuePair<string, double>>();
            IEnumerable items = dataSource is IListSource ? ((IListSource)dataSource).GetList() : dataSource as IEnumerable;
            if (items == null || ValueDataMembers.Count == 0) return points;
            foreach (object item in items) {
                object value = MemberPath.GetValue(item, ValueDataMembers[0]);
                if (value == null || value is DBNull) continue;
                object argument = string.IsNullOrEmpty(ArgumentDataMember) ? points.Count + 1 : MemberPath.GetValue(item, ArgumentDataMember);
                points.Add(new KeyValuePair<string, double>(Convert.ToString(argument, CultureInfo.CurrentCulture) ?? "",
                    Convert.ToDouble(value, CultureInfo.InvariantCulture)));
            }
            if (SeriesPointsSorting == SortingMode.None) return points;
            IOrderedEnumerable<KeyValuePair<string, double>> sorted = SeriesPointsSortingKey == SeriesPointKey.Value_1
                ? points.OrderBy(p => p.Value)
                : points.OrderBy(p => p.Key, StringComparer.CurrentCulture);
            List<KeyValuePair<string, double>> result = sorted.ToList();
            if (SeriesPointsSorting == SortingMode.Descending) result.Reverse();
            return result;
        }
    }

    internal static class MemberPath {
        internal static object GetValue(object target, string path) {
            foreach (string part in path.Split('.')) {
                if (target == null) return null;
                PropertyDescriptor property = TypeDescriptor.GetProperties(target).Find(part, false);
                if (property == null) throw new ArgumentException("'" + target.GetType().Name + "' has no member '" + part + "'.");
                target = property.GetValue(target);
            }
            return target;
        }
    }

    public class ChartControl : Control {
        static readonly Color[] palette = { Color.FromArgb(79, 129, 189), Color.FromArgb(192, 80, 77), Color.FromArgb(155, 187, 89), Color.FromArgb(128, 100, 162) };
        readonly XYDiagram diagram = new XYDiagram();
        float zoom = 1f;
        int scroll;

        public ChartControl() {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = Color.White;
            Size = new Size(400, 300);
            Series.Changed += delegate { Invalidate(); };
        }
        public List<ChartTitle> Titles { get; } = new List<ChartTitle>();
        public SeriesCollection Series { get; } = new SeriesCollection();
        public Legend Legend { get; } = new Legend();
        /// <summary>
        /// This stub always returns the same XYDiagram, typed as object. In DevExpress the property
        /// returns a Diagram whose kind follows the views of the series.
        /// </summary>
        public object Diagram { get { return diagram; } }
        public ChartOptionsPrint OptionsPrint { get; } = new ChartOptionsPrint();
        /// <summary>
        /// Always true in this stub, whereas DevExpress reports whether its printing library is
        /// available.
        /// </summary>
        public bool IsPrintingAvailable { get { return true; } }

        /// <summary>
        /// Instead of the DevExpress printing-system preview, this stub renders landscape Letter
        /// pages as bitmaps in PrintPreviewForm.
        /// </summary>
        public void ShowPrintPreview() {
            using (PrintPreviewForm form = new PrintPreviewForm(Titles.Count > 0 ? Titles[0].Text : "Chart", true, PrintPage)) {
                form.ShowDialog(FindForm());
            }
        }

        // Draws the chart at its own size, scaled to the page as OptionsPrint.SizeMode says.
        bool PrintPage(Graphics g, Rectangle margins, int page) {
            float sx = margins.Width / (float)Math.Max(1, Width), sy = margins.Height / (float)Math.Max(1, Height);
            if (OptionsPrint.SizeMode == PrintSizeMode.Zoom) sx = sy = Math.Min(sx, sy);
            else if (OptionsPrint.SizeMode == PrintSizeMode.None) sx = sy = Math.Min(1f, Math.Min(sx, sy));
            g.TranslateTransform(margins.X, margins.Y);
            g.ScaleTransform(sx, sy);
            Draw(g, new Rectangle(0, 0, Math.Max(1, Width), Math.Max(1, Height)));
            g.ResetTransform();
            return false;
        }

        protected override void OnPaint(PaintEventArgs e) {
            Draw(e.Graphics, ClientRectangle);
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            Focus();
            base.OnMouseDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e) {
            base.OnMouseWheel(e);
            int step = e.Delta > 0 ? 1 : -1;
            if ((ModifierKeys & Keys.Control) != 0 && diagram.EnableZooming) {
                zoom = Math.Max(1f, Math.Min(10f, zoom * (step > 0 ? 1.25f : 0.8f)));
            } else if (diagram.EnableScrolling) {
                scroll -= step;
            } else {
                return;
            }
            Invalidate();
        }

        internal void Draw(Graphics g, Rectangle bounds) {
            g.FillRectangle(Brushes.White, bounds);
            int top = bounds.Top + 6;
            foreach (ChartTitle title in Titles) {
                if (title.Lines == null) continue;
                using (Brush brush = new SolidBrush(title.TextColor)) {
                    foreach (string line in title.Lines) {
                        SizeF size = g.MeasureString(line, title.Font);
                        g.DrawString(line, title.Font, brush, bounds.Left + (bounds.Width - size.Width) / 2, top);
                        top += (int)Math.Ceiling(size.Height);
                    }
                }
            }
            List<List<KeyValuePair<string, double>>> data = Series.Select(s => s.GetPoints()).ToList();
            List<string> arguments = data.SelectMany(points => points.Select(p => p.Key)).Distinct().ToList();
            Font font = Font;
            int legendWidth = 0;
            if (Legend.Visible && Series.Count > 0) {
                legendWidth = (int)Series.Max(s => g.MeasureString(s.Name ?? "", font).Width) + 30;
                for (int i = 0; i < Series.Count; i++) {
                    int y = top + 4 + i * (font.Height + 4);
                    using (Brush brush = new SolidBrush(palette[i % palette.Length])) g.FillRectangle(brush, bounds.Right - legendWidth, y + 2, 10, 10);
                    g.DrawString(Series[i].Name ?? "", font, Brushes.Black, bounds.Right - legendWidth + 14, y);
                }
            }
            float labelSize = arguments.Count == 0 ? 0 : diagram.Rotated
                ? arguments.Max(a => g.MeasureString(a, font).Width) + 6 : font.Height + 6;
            RectangleF plot = RectangleF.FromLTRB(bounds.Left + 10 + (diagram.Rotated ? labelSize : 40), top + 8,
                bounds.Right - 16 - legendWidth, bounds.Bottom - 10 - (diagram.Rotated ? font.Height + 6 : labelSize));
            if (plot.Width < 10 || plot.Height < 10) return;
            if (arguments.Count == 0) {
                g.DrawString("There are no data to display.", font, Brushes.Gray, plot.Left, plot.Top);
                return;
            }
            double min = Math.Min(0, data.SelectMany(d => d).Min(p => p.Value));
            double max = Math.Max(0, data.SelectMany(d => d).Max(p => p.Value));
            double step = NiceStep((max - min) / 5);
            min = Math.Floor(min * 1.08 / step) * step;
            max = Math.Max(min + step, Math.Ceiling(max * 1.08 / step) * step);
            Func<double, float> valuePos = v => diagram.Rotated
                ? plot.Left + (float)((v - min) / (max - min)) * plot.Width
                : plot.Bottom - (float)((v - min) / (max - min)) * plot.Height;
            for (double v = min; v <= max + step / 2; v += step) {
                float p = valuePos(v);
                string text = v.ToString("0.##", CultureInfo.CurrentCulture);
                if (diagram.Rotated) {
                    g.DrawLine(Pens.Gainsboro, p, plot.Top, p, plot.Bottom);
                    g.DrawString(text, font, Brushes.Black, p - g.MeasureString(text, font).Width / 2, plot.Bottom + 3);
                } else {
                    g.DrawLine(Pens.Gainsboro, plot.Left, p, plot.Right, p);
                    g.DrawString(text, font, Brushes.Black, plot.Left - g.MeasureString(text, font).Width - 3, p - font.Height / 2f);
                }
            }
            int visible = Math.Max(1, (int)Math.Ceiling(arguments.Count / zoom));
            scroll = Math.Max(0, Math.Min(scroll, arguments.Count - visible));
            float margin = diagram.AxisX.Range.SideMarginsEnabled ? 0.5f : 0f;
            float extent = diagram.Rotated ? plot.Height : plot.Width;
            float slot = extent / (visible + 2 * margin);
            NumericOptions numeric = Series.Count > 0 ? Series[0].LegendPointOptions.ValueNumericOptions : new NumericOptions();
            g.SetClip(RectangleF.FromLTRB(bounds.Left, plot.Top, bounds.Right, bounds.Bottom));
            for (int a = scroll; a < scroll + visible && a < arguments.Count; a++) {
                // The argument axis runs bottom-up when rotated, left-right otherwise; Reverse flips it.
                float offset = (a - scroll + margin) * slot;
                bool reverse = diagram.AxisX.Reverse;
                float start = diagram.Rotated ? (reverse ? plot.Top + offset : plot.Bottom - offset - slot)
                    : (reverse ? plot.Right - offset - slot : plot.Left + offset);
                string argument = arguments[a];
                SizeF size = g.MeasureString(argument, font);
                if (diagram.Rotated) g.DrawString(argument, font, Brushes.Black, plot.Left - size.Width - 3, start + (slot - size.Height) / 2);
                else g.DrawString(argument, font, Brushes.Black, start + (slot - size.Width) / 2, plot.Bottom + 3);
                float barWidth = slot * 0.7f / Series.Count;
                for (int s = 0; s < Series.Count; s++) {
                    int index = data[s].FindIndex(p => p.Key == argument);
                    if (index < 0) continue;
                    double value = data[s][index].Value;
                    float from = valuePos(0), to = valuePos(value);
                    float across = start + slot * 0.15f + s * barWidth;
                    RectangleF bar = diagram.Rotated
                        ? RectangleF.FromLTRB(Math.Min(from, to), across, Math.Max(from, to), across + barWidth)
                        : RectangleF.FromLTRB(across, Math.Min(from, to), across + barWidth, Math.Max(from, to));
                    using (Brush brush = new SolidBrush(palette[s % palette.Length])) g.FillRectangle(brush, bar);
                    string label = numeric.Format(value);
                    SizeF labelExtent = g.MeasureString(label, font);
                    if (diagram.Rotated) g.DrawString(label, font, Brushes.Black, Math.Min(bar.Right + 2, plot.Right - labelExtent.Width), bar.Top + (bar.Height - labelExtent.Height) / 2);
                    else g.DrawString(label, font, Brushes.Black, bar.Left + (bar.Width - labelExtent.Width) / 2, Math.Max(plot.Top, bar.Top - labelExtent.Height));
                }
            }
            g.ResetClip();
            g.DrawRectangle(Pens.Gray, plot.X, plot.Y, plot.Width, plot.Height);
        }

        static double NiceStep(double raw) {
            if (raw <= 0) return 1;
            double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double fraction = raw / magnitude;
            return (fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10) * magnitude;
        }
    }
}
