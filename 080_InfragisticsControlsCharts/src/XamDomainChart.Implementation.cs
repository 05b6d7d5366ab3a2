using System.ComponentModel;

namespace Infragistics.Controls.Charts
{
    /// <summary>
    /// The rest of the domain chart: the name of its inner chart template part, the object that
    /// holds the inner chart, and the change notice for DataChart.
    /// </summary>
    public abstract partial class XamDomainChart
    {
        /// <summary>
        /// Name of the template part that holds the inner XamDataChart.
        /// </summary>
        public const string DataChartElementName = "DataChart";

        /// <summary>
        /// Initializes the chart with an implementation that tells it when the inner chart changes.
        /// </summary>
        protected XamDomainChart()
        {
            Implementation = new DomainChartImplementation(() => OnPropertyChanged(nameof(DataChart)));
        }

        /// <summary>
        /// Raised when a property of the chart changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the object that holds the inner chart.
        /// </summary>
        protected DomainChartImplementation Implementation { get; private set; }

        /// <summary>
        /// Raises PropertyChanged for the named property.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
