using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Win.DataVisualization;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    /// <summary>
    /// One point of a numeric contract field's value history, and the set-up of the chart that
    /// draws those points as a line over time.
    /// </summary>
    public class HistoryChart
    {
        /// <summary>When the value was changed.</summary>
        public DateTime Date { get; set; }

        /// <summary>The value the field had from that date on.</summary>
        public decimal Value { get; set; }

        /// <summary>
        /// Replaces the chart's axes and series with a date axis and a value axis over the points,
        /// oldest first, joined by one line. Integer fields get whole-number labels, others two
        /// decimals. The chart is made visible.
        /// </summary>
        public static void ConfigureChart(UltraDataChart chart, List<HistoryChart> points, bool isInteger)
        {
            if (chart == null)
            {
                throw new ArgumentNullException(nameof(chart));
            }

            List<HistoryChart> ordered = (points ?? new List<HistoryChart>()).OrderBy(p => p.Date).ToList();

            chart.Series.Clear();
            chart.Axes.Clear();

            var xAxis = new CategoryDateTimeXAxis
            {
                DataSource = ordered,
                DateTimeMemberPath = nameof(Date),
                Label = "{" + nameof(Date) + ":d}"
            };
            var yAxis = new NumericYAxis
            {
                Label = isInteger ? "{0:N0}" : "{0:N2}"
            };
            if (ordered.Count > 0)
            {
                // A little room below the lowest point so a flat history is not drawn on the axis.
                double min = (double)ordered.Min(p => p.Value);
                double max = (double)ordered.Max(p => p.Value);
                double margin = max > min ? (max - min) / 10 : Math.Max(Math.Abs(min) / 10, 1);
                yAxis.MinimumValue = isInteger ? Math.Floor(min - margin) : min - margin;
                yAxis.MaximumValue = isInteger ? Math.Ceiling(max + margin) : max + margin;
            }
            chart.Axes.Add(xAxis);
            chart.Axes.Add(yAxis);

            chart.Series.Add(new LineSeries
            {
                DataSource = ordered,
                ValueMemberPath = nameof(Value),
                XAxis = xAxis,
                YAxis = yAxis
            });

            chart.Visible = true;
        }
    }
}
