// Stand-in for LiveCharts.Wpf (not served here): a chart is a renderer, so this control draws nothing.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace LiveCharts.Wpf
{
    public class CartesianChart : Control
    {
        public static readonly DependencyProperty SeriesProperty =
            DependencyProperty.Register("Series", typeof(FreezableCollection<LineSeries>), typeof(CartesianChart));

        public CartesianChart()
        {
            // A freezable collection held in a property of the chart passes the chart's DataContext
            // on to its series, so their bindings resolve.
            SetValue(SeriesProperty, new FreezableCollection<LineSeries>());
        }

        /// <summary>The series of the chart, filled from XAML.</summary>
        public FreezableCollection<LineSeries> Series
        {
            get { return (FreezableCollection<LineSeries>)GetValue(SeriesProperty); }
        }
    }

    /// <summary>A line through the points of its Values.</summary>
    public class LineSeries : Freezable
    {
        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register("Values", typeof(IEnumerable), typeof(LineSeries));

        public IEnumerable Values
        {
            get { return (IEnumerable)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new LineSeries();
        }
    }
}
