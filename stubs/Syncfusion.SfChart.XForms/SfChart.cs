// Stand-in for Syncfusion.SfChart.XForms: SfChart with its axes and a Series collection (the XAML
// content), as a plain Xamarin.Forms view (no drawing: there is no renderer here). The chart hands
// its BindingContext to its axes and series, so their bindings (ItemsSource) resolve.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class ChartAxis : BindableObject
    {
        public static readonly BindableProperty OpposedPositionProperty =
            BindableProperty.Create(nameof(OpposedPosition), typeof(bool), typeof(ChartAxis), false);

        public bool OpposedPosition { get => (bool)GetValue(OpposedPositionProperty); set => SetValue(OpposedPositionProperty, value); }
    }

    /// <summary>
    /// Empty here, unlike the library's CategoryAxis and NumericalAxis, which add properties of
    /// their own such as Interval.
    /// </summary>
    public class CategoryAxis : ChartAxis
    {
    }

    public class NumericalAxis : ChartAxis
    {
    }

    public class ChartSeriesCollection : ObservableCollection<ChartSeries>
    {
    }

    [ContentProperty(nameof(Series))]
    public class SfChart : View
    {
        public static readonly BindableProperty PrimaryAxisProperty =
            BindableProperty.Create(nameof(PrimaryAxis), typeof(ChartAxis), typeof(SfChart), null,
                propertyChanged: (b, o, n) => ((SfChart)b).Adopt((BindableObject)n));
        public static readonly BindableProperty SecondaryAxisProperty =
            BindableProperty.Create(nameof(SecondaryAxis), typeof(ChartAxis), typeof(SfChart), null,
                propertyChanged: (b, o, n) => ((SfChart)b).Adopt((BindableObject)n));

        public SfChart()
        {
            SyncfusionLicenseProvider.CheckOnControlCreated();
            Series = new ChartSeriesCollection();
            Series.CollectionChanged += OnSeriesChanged;
        }

        public ChartAxis PrimaryAxis { get => (ChartAxis)GetValue(PrimaryAxisProperty); set => SetValue(PrimaryAxisProperty, value); }
        public ChartAxis SecondaryAxis { get => (ChartAxis)GetValue(SecondaryAxisProperty); set => SetValue(SecondaryAxisProperty, value); }
        public ChartSeriesCollection Series { get; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            Adopt(PrimaryAxis);
            Adopt(SecondaryAxis);
            foreach (ChartSeries series in Series)
                Adopt(series);
        }

        void OnSeriesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null)
                return;
            foreach (ChartSeries series in e.NewItems)
                Adopt(series);
        }

        void Adopt(BindableObject child)
        {
            if (child != null)
                SetInheritedBindingContext(child, BindingContext);
        }
    }
}
