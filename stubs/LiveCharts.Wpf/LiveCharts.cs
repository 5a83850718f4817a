// Stand-in for the unserved LiveCharts 0.9 packages: only the members this project calls; a chart control that keeps its series and axes and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LiveCharts
{
    public enum LegendLocation { None, Top, Bottom, Left, Right }

    public enum ZoomingOptions { None, X, Y, Xy }

    /// <summary>Values of a series; indexer, Count and Add(object) come from IList.</summary>
    public interface IChartValues : IList { }

    /// <summary>
    /// This is a plain List here, so adding or removing values raises no change notice, unlike
    /// LiveCharts, whose ChartValues reports each change so that the chart redraws.
    /// </summary>
    public class ChartValues<T> : List<T>, IChartValues { }

    /// <summary>A series as the collection holds it: its values, with no WPF type in the way.</summary>
    public interface ISeriesView
    {
        IChartValues Values { get; set; }
    }

    /// <summary>The chart behind a SeriesCollection, set once the collection is given to a chart.</summary>
    public class ChartCore
    {
        /// <summary>Nothing is drawn, so there is no zoom to reset.</summary>
        public void ClearZoom() { }
    }

    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
        public SeriesCollection() { }

        /// <summary>configuration: a mapper such as Mappers.Xy&lt;T&gt;(), kept but not used.</summary>
        public SeriesCollection(object configuration) { Configuration = configuration; }

        public object Configuration { get; }

        public ChartCore Chart { get; internal set; }
    }

    public static class Mappers
    {
        public static Configurations.CartesianMapper<T> Xy<T>() => new Configurations.CartesianMapper<T>();
    }
}

namespace LiveCharts.Configurations
{
    public class CartesianMapper<T>
    {
        public Func<T, double> XMapper { get; private set; }
        public Func<T, double> YMapper { get; private set; }

        public CartesianMapper<T> X(Func<T, double> x) { XMapper = x; return this; }
        public CartesianMapper<T> Y(Func<T, double> y) { YMapper = y; return this; }
    }
}

namespace LiveCharts.Defaults
{
    public class DateTimePoint
    {
        public DateTimePoint() { }
        public DateTimePoint(DateTime dateTime, double value) { DateTime = dateTime; Value = value; }

        public DateTime DateTime { get; set; }
        public double Value { get; set; }
    }
}

namespace LiveCharts.Wpf
{
    public class Series : FrameworkElement, ISeriesView
    {
        /// <summary>
        /// Title and Values are plain properties here and cannot take bindings, unlike LiveCharts
        /// series, where they are dependency properties.
        /// </summary>
        public string Title { get; set; }
        public IChartValues Values { get; set; }

        /// <summary>Nothing is drawn, so nothing is redrawn.</summary>
        public void OnSeriesUpdatedFinish() { }
    }

    public class Separator
    {
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
    }

    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty LabelFormatterProperty =
            DependencyProperty.Register("LabelFormatter", typeof(Func<double, string>), typeof(Axis));
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty RangeChangedCommandProperty =
            DependencyProperty.Register("RangeChangedCommand", typeof(ICommand), typeof(Axis));

        public Func<double, string> LabelFormatter
        {
            get => (Func<double, string>)GetValue(LabelFormatterProperty);
            set => SetValue(LabelFormatterProperty, value);
        }
        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }
        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }
        public ICommand RangeChangedCommand
        {
            get => (ICommand)GetValue(RangeChangedCommandProperty);
            set => SetValue(RangeChangedCommandProperty, value);
        }

        /// <summary>
        /// From Title through LabelsRotation these are plain properties, so XAML can give them
        /// fixed values but not bindings; in LiveCharts they are dependency properties.
        /// </summary>
        public string Title { get; set; }
        public Separator Separator { get; set; }
        public Brush Foreground { get; set; }
        public double FontSize { get; set; }
        public double MinRange { get; set; }
        public double MaxRange { get; set; }
        public double LabelsRotation { get; set; }
    }

    /// <summary>A control with no template: it keeps its series and axes and draws nothing.
    /// The axes are its logical children, so their bindings see its DataContext.</summary>
    public class CartesianChart : Control
    {
        public static readonly DependencyProperty SeriesProperty =
            DependencyProperty.Register("Series", typeof(SeriesCollection), typeof(CartesianChart),
                new PropertyMetadata(null, (d, e) =>
                {
                    if (e.NewValue is SeriesCollection s) s.Chart = new ChartCore();
                }));

        public CartesianChart()
        {
            AxisX.CollectionChanged += AxesChanged;
            AxisY.CollectionChanged += AxesChanged;
        }

        public SeriesCollection Series
        {
            get => (SeriesCollection)GetValue(SeriesProperty);
            set => SetValue(SeriesProperty, value);
        }

        public ObservableCollection<Axis> AxisX { get; } = new ObservableCollection<Axis>();
        public ObservableCollection<Axis> AxisY { get; } = new ObservableCollection<Axis>();
        /// <summary>
        /// These settings are plain properties that cannot take bindings, and setting them changes
        /// nothing because nothing is drawn; in LiveCharts they are dependency properties.
        /// </summary>
        public LegendLocation LegendLocation { get; set; }
        public ZoomingOptions Zoom { get; set; }
        public double ZoomingSpeed { get; set; }
        public bool Hoverable { get; set; }
        public bool DisableAnimations { get; set; }

        protected override IEnumerator LogicalChildren => AxisX.Concat(AxisY).GetEnumerator();

        private void AxesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null) foreach (Axis a in e.OldItems) RemoveLogicalChild(a);
            if (e.NewItems != null) foreach (Axis a in e.NewItems) AddLogicalChild(a);
        }
    }
}

namespace LiveCharts.Geared
{
    public class GLineSeries : LiveCharts.Wpf.Series { }
}
