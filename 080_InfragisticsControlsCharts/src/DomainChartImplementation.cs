using System;

namespace Infragistics.Controls.Charts
{
    /// <summary>
    /// Holds the inner XamDataChart of a domain chart and tells the chart when it is replaced.
    /// </summary>
    public class DomainChartImplementation
    {
        private readonly Action _dataChartChanged;
        private XamDataChart _dataChart;

        /// <summary>
        /// Creates the implementation.
        /// </summary>
        /// <param name="dataChartChanged">Called after the inner chart is replaced.</param>
        public DomainChartImplementation(Action dataChartChanged)
        {
            _dataChartChanged = dataChartChanged;
        }

        /// <summary>
        /// Gets or sets the inner chart; null when the template has none.
        /// </summary>
        public XamDataChart DataChart
        {
            get { return _dataChart; }
            set
            {
                if (_dataChart != value)
                {
                    _dataChart = value;
                    _dataChartChanged();
                }
            }
        }
    }
}
