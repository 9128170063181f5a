// Stand-in for Syncfusion's chart (Com.Syncfusion.Charts) and its licensing (Syncfusion.Licensing).
// The chart keeps title, legend and series; a doughnut reads its points from ItemsSource by the
// binding paths and labels each slice with its share of the total. The licence stand-in accepts no
// key, so the chart shows a licence notice, as the control does without a valid licence.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>No key is valid here.</summary>
        public static void RegisterLicense(string licenseKey) { }

        /// <summary>
        /// The registered key is ignored here, so every SfChart adds the licence notice line; the
        /// real provider checks the key.
        /// </summary>
        internal static bool Licensed => false;
    }
}

namespace Com.Syncfusion.Charts
{
    public enum Visibility { Visible, Gone }

    public enum ChartLegendOverflowMode { Scroll, Wrap }

    public enum ConnectorType { Line, Curve, StraightLine }

    public enum CircularSeriesDataMarkerPosition { Inside, Outside, OutsideExtended }

    public enum LabelContent { YValue, Percentage }

    public class ChartCornerRadius
    {
        public ChartCornerRadius(double radius) { Radius = radius; }
        public double Radius { get; }
    }

    public class ChartTitle
    {
        public string Text { get; set; }
    }

    public class ChartLegend
    {
        public Android.Graphics.Color StrokeColor { get; set; }
        public double StrokeWidth { get; set; }
        public double MarginTop { get; set; }
        public double MarginBottom { get; set; }
        public double MarginLeft { get; set; }
        public double MarginRight { get; set; }
        public ChartCornerRadius CornerRadius { get; set; }
        public ChartLegendOverflowMode OverflowMode { get; set; }
        public Visibility Visibility { get; set; } = Visibility.Gone;
    }

    public class ChartDataMarker
    {
        public bool ShowLabel { get; set; }
        public LabelContent LabelContent { get; set; }
    }

    public abstract class ChartSeries
    {
        public IEnumerable ItemsSource { get; set; }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }

        /// <summary>The points, read from each item's properties named by the binding paths.</summary>
        internal IEnumerable<(string X, double Y)> Points() =>
            (ItemsSource ?? Array.Empty<object>()).Cast<object>().Select(item =>
                (Convert.ToString(item.GetType().GetProperty(XBindingPath).GetValue(item), CultureInfo.InvariantCulture),
                 Convert.ToDouble(item.GetType().GetProperty(YBindingPath).GetValue(item), CultureInfo.InvariantCulture)));

        internal abstract IEnumerable<string> Draw();
    }

    public class DoughnutSeries : ChartSeries
    {
        public bool ExplodableOnTouch { get; set; }
        public bool SmartLabelsEnabled { get; set; }
        public ConnectorType ConnectorType { get; set; }
        public ChartDataMarker DataMarker { get; } = new ChartDataMarker();
        public CircularSeriesDataMarkerPosition DataMarkerPosition { get; set; }

        /// <summary>A line per slice: its x value, y value and, where labels show, the label.</summary>
        internal override IEnumerable<string> Draw()
        {
            var points = Points().ToList();
            double total = points.Sum(p => p.Y);
            foreach (var (x, y) in points)
            {
                var label = !DataMarker.ShowLabel ? ""
                    : DataMarker.LabelContent == LabelContent.Percentage ? $" ({(total == 0 ? 0 : Math.Round(100 * y / total, 2)).ToString(CultureInfo.InvariantCulture)}%)"
                    : $" ({y.ToString(CultureInfo.InvariantCulture)})";
                yield return $"slice {x}: {y.ToString(CultureInfo.InvariantCulture)}{label}";
            }
        }
    }

    public class SfChart : View
    {
        public SfChart(Context context) : base(context) { }

        public ChartTitle Title { get; } = new ChartTitle();
        public ChartLegend Legend { get; } = new ChartLegend();
        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();

        internal override IEnumerable<string> Shows()
        {
            var lines = new List<string>();
            if (!global::Syncfusion.Licensing.SyncfusionLicenseProvider.Licensed)
                lines.Add("[licence] this chart control runs without a valid licence key");
            if (!string.IsNullOrEmpty(Title.Text)) lines.Add(Title.Text);
            foreach (var series in Series) lines.AddRange(series.Draw());
            if (Legend.Visibility == Com.Syncfusion.Charts.Visibility.Visible)
                lines.Add("legend: " + string.Join(", ", Series.SelectMany(s => s.Points()).Select(p => p.X)));
            yield return "\n" + string.Join("\n", lines);
        }
    }
}
