// Stand-in for LiveCharts (not served here): the chart data types the program uses, working for real.
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace LiveCharts
{
    /// <summary>The values of a series: an observable list.</summary>
    public class ChartValues<T> : ObservableCollection<T>
    {
    }
}

namespace LiveCharts.Defaults
{
    /// <summary>A point whose X and Y notify when they change.</summary>
    public class ObservablePoint : INotifyPropertyChanged
    {
        private double x;
        private double y;

        public event PropertyChangedEventHandler PropertyChanged;

        public double X
        {
            get { return x; }
            set { x = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("X")); }
        }

        public double Y
        {
            get { return y; }
            set { y = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Y")); }
        }
    }
}
