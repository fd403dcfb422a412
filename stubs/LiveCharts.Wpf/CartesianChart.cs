// Stand-in for LiveCharts.Wpf (not served here): a chart is a renderer, so this control draws nothing.
using System.Windows.Controls;

namespace LiveCharts.Wpf
{
    public class CartesianChart : Control
    {
    }
}
