/*
 * Connects an abstract chart control to the inner data chart that its control template supplies.
 * When the template is applied, the control looks up the named template part and stores it on the
 * Implementation object. The public DataChart property then reads that same value back from
 * Implementation. The inner chart is therefore available through this property only after the
 * template has been applied.
 */
using System;
using System.Windows.Controls;
using Infragistics.Collections;
using System.Windows;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
#pragma warning disable          CA1001                         // Potentially disposable members should be disposable
namespace Infragistics.Controls.Charts
{
    /// <summary>
    /// A class that is intended to be the base abstract class for drop-in DomainChart replacements.
    /// </summary>
    [TemplatePart(Name = "DataChart", Type = typeof(XamDataChart))]
    public abstract partial class XamDomainChart : System.Windows.Controls.Control, System.ComponentModel.INotifyPropertyChanged, System.Runtime.CompilerServices.IWidgetExternalObject
    {
        #region Overrides

        /// <summary>
        /// Hands the templated inner chart to the implementation.
        /// </summary>
        [SuppressMessage("WpfAnalyzers.DependencyProperty", "WPF0001:Set default value in both Property initializer and metadata", Justification = "This control does not adhere to this rule, so we exclude this analyzer rule because it serves no purpose.")]
        [SuppressMessage("WpfAnalyzers.DependencyProperty", "WPF0007:Set correct OwnerType", Justification = "This control does not adhere to this rule, so we exclude this analyzer rule because it serves no purpose.")]
        [SuppressMessage("WpfAnalyzers.DependencyProperty", "WPF0020:Verify DependencyProperty default value type", Justification = "This control does not adhere to this rule, so we exclude this analyzer rule because it serves no purpose.")]
                public override void OnApplyTemplate() { base.OnApplyTemplate();
                    // The "as" cast stores null, without throwing, if the part is missing or is
                    // not a XamDataChart. Each time the template is reapplied, the value held by
                    // Implementation is overwritten with the new template's part.
                    Implementation.DataChart = GetTemplateChild(DataChartElementName) as XamDataChart;
        }

        #endregion

        #region XamDomainChart
        #region DataChart

        /// <summary>
        /// Returns the inner DataChart.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("WpfAnalyzers.DependencyProperty", "WPF0010:DependencyProperty Getter does not match", Justification = "This control does not adhere to this rule, so we exclude this analyzer rule because it serves no purpose.")]
        public XamDataChart DataChart
        {
            // Keeps no field of its own. It returns whatever Implementation currently holds, so
            // callers can see null when the template lacks the part.
            get { return Implementation.DataChart; }
        }
        #endregion
        #endregion

    #pragma warning restore
    }
}
