// Stand-in for the axes and series of the Infragistics Windows Forms data chart (UltraDataChart):
// they keep the data source, member paths and label formats they are given; nothing is drawn.
using System.Collections.ObjectModel;

namespace Infragistics.Win.DataVisualization
{
    public abstract class Axis
    {
        /// <summary>Label format, e.g. "{0:N0}" or "{Date:d}".</summary>
        public object Label { get; set; }
        public string Title { get; set; }
    }

    public class CategoryDateTimeXAxis : Axis
    {
        public object DataSource { get; set; }
        public string DateTimeMemberPath { get; set; }
    }

    public class NumericYAxis : Axis
    {
        public double MinimumValue { get; set; } = double.NaN;
        public double MaximumValue { get; set; } = double.NaN;
    }

    public class AxisCollection : ObservableCollection<Axis>
    {
    }

    public abstract class Series
    {
        public object DataSource { get; set; }
        public string Title { get; set; }
    }

    public class LineSeries : Series
    {
        public string ValueMemberPath { get; set; }
        public Axis XAxis { get; set; }
        public NumericYAxis YAxis { get; set; }
    }

    public class SeriesCollection : ObservableCollection<Series>
    {
    }
}
