namespace dalnetix.Client.Win.Base.Controls.Report
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using TelsaVio.Client.Win.Base.Services;
    using TelsaVio.Core.Objects.Report;
    using TelsaVio.Core.Values.Report;

    /// <summary>
    /// Editor of one parameter of a server report: the parameters panel hands it the report manager,
    /// the local report and the parameter, then asks it to load values, to validate them and to write
    /// the chosen values back to the parameter. A parameter that may be NULL gets a NULL check box
    /// from the panel.
    /// </summary>
    public abstract class RSReportWinBaseParameterCTRL : AppBaseUserControl
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RSReportManagerBO ReportManager { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RSLocalReportVO LocalReport { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RSReportParameterVO ReportParameter { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckBox CheckboxNULL { get; set; }

        /// <summary>Raised when the user picks another value.</summary>
        public abstract event EventHandler ReportParamaterValueChanged;

        /// <summary>Writes the value(s) chosen in the editor to ReportParameter.</summary>
        public abstract void UpdateReportParameterValue();

        public abstract void RefreshData();

        /// <summary>force reloads valid and default values even when the parameter already has them.</summary>
        public abstract void RefreshData(bool force);

        public abstract bool ValidateData();

        /// <summary>
        /// Shows the parameter's NULL state in the NULL check box: checked when the parameter is null,
        /// and the editor is disabled while it is.
        /// </summary>
        protected void RefreshCheckboxNULL(RSReportParameterVO parameter)
        {
            if (CheckboxNULL == null || parameter == null)
                return;

            CheckboxNULL.Checked = parameter.Nullable && parameter.IsNull;
            Enabled = !CheckboxNULL.Checked;
        }
    }
}
