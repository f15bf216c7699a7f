// Stand-in for Syncfusion.SfChart.XForms: the series types the app's XAML uses. A series reads its
// points from ItemsSource through XBindingPath and YBindingPath (Points), so a host can print them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    /// <summary>
    /// Only three icons are defined here, while the library's ChartLegendIcon has more, such as
    /// Circle and Rectangle.
    /// </summary>
    public enum ChartLegendIcon
    {
        SeriesType,
        HorizontalLine,
        Pentagon
    }

    /// <summary>
    /// Natural is the only value here, while the library's SplineType also has Monotonic, Cardinal
    /// and Clamped.
    /// </summary>
    public enum SplineType
    {
        Natural
    }

    /// <summary>One point of a series: the values read through the X and Y binding paths.</summary>
    public class ChartPoint
    {
        public ChartPoint(object x, object y)
        {
            X = x;
            Y = y;
        }

        public object X { get; }
        public object Y { get; }

        public override string ToString()
        {
            return "(" + Convert.ToString(X, CultureInfo.InvariantCulture) + ", "
                + Convert.ToString(Y, CultureInfo.InvariantCulture) + ")";
        }
    }

    public abstract class ChartSeries : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ChartSeries), null);
        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(ChartSeries), null);
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(ChartSeries), Color.Default);
        public static readonly BindableProperty EnableTooltipProperty =
            BindableProperty.Create(nameof(EnableTooltip), typeof(bool), typeof(ChartSeries), false);
        public static readonly BindableProperty EnableAnimationProperty =
            BindableProperty.Create(nameof(EnableAnimation), typeof(bool), typeof(ChartSeries), false);
        public static readonly BindableProperty AnimationDurationProperty =
            BindableProperty.Create(nameof(AnimationDuration), typeof(double), typeof(ChartSeries), 1d);
        public static readonly BindableProperty LegendIconProperty =
            BindableProperty.Create(nameof(LegendIcon), typeof(ChartLegendIcon), typeof(ChartSeries), ChartLegendIcon.SeriesType);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public bool EnableTooltip { get => (bool)GetValue(EnableTooltipProperty); set => SetValue(EnableTooltipProperty, value); }
        public bool EnableAnimation { get => (bool)GetValue(EnableAnimationProperty); set => SetValue(EnableAnimationProperty, value); }
        public double AnimationDuration { get => (double)GetValue(AnimationDurationProperty); set => SetValue(AnimationDurationProperty, value); }
        public ChartLegendIcon LegendIcon { get => (ChartLegendIcon)GetValue(LegendIconProperty); set => SetValue(LegendIconProperty, value); }
    }

    public abstract class XyDataSeries : ChartSeries
    {
        public static readonly BindableProperty XBindingPathProperty =
            BindableProperty.Create(nameof(XBindingPath), typeof(string), typeof(XyDataSeries), null);
        public static readonly BindableProperty YBindingPathProperty =
            BindableProperty.Create(nameof(YBindingPath), typeof(string), typeof(XyDataSeries), null);

        public string XBindingPath { get => (string)GetValue(XBindingPathProperty); set => SetValue(XBindingPathProperty, value); }
        public string YBindingPath { get => (string)GetValue(YBindingPathProperty); set => SetValue(YBindingPathProperty, value); }

        /// <summary>The points of ItemsSource as it is now, read through the binding paths.</summary>
        public IReadOnlyList<ChartPoint> Points
        {
            get
            {
                if (ItemsSource == null)
                    return Array.Empty<ChartPoint>();
                return ItemsSource.Cast<object>()
                    .Select(item => new ChartPoint(Read(item, XBindingPath), Read(item, YBindingPath)))
                    .ToList();
            }
        }

        /// <summary>Follows a dotted property path; an empty path gives the item itself.</summary>
        static object Read(object item, string path)
        {
            if (string.IsNullOrEmpty(path))
                return item;
            foreach (string name in path.Split('.'))
            {
                if (item == null)
                    return null;
                PropertyInfo property = item.GetType().GetProperty(name);
                if (property == null)
                    return null;
                item = property.GetValue(item);
            }
            return item;
        }
    }

    public class SplineSeries : XyDataSeries
    {
        public static readonly BindableProperty SplineTypeProperty =
            BindableProperty.Create(nameof(SplineType), typeof(SplineType), typeof(SplineSeries), SplineType.Natural);

        public SplineType SplineType { get => (SplineType)GetValue(SplineTypeProperty); set => SetValue(SplineTypeProperty, value); }
    }
}
