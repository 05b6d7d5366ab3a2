/*
 * Edits a multi-valued report parameter through a multi-select combo. RefreshData loads the
 * parameter's valid values as the combo's items, fetching them through ReportManager only when not
 * yet resolved or when forced, then preselects the defaults that are also valid values and copies
 * them into ReportParameter.Values. UpdateReportParameterValue writes the current selection into
 * ReportParameter.Values and ValidateData checks it against the Nullable and AllowBlank rules. A
 * selection change only raises ReportParamaterValueChanged; the parameter's values change only
 * when UpdateReportParameterValue is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TelsaVio.Core.Values.Report;

namespace dalnetix.Client.Win.Base.Controls.Report
{
    public partial class RSReportWinMultiValueParameterCTRL : RSReportWinBaseParameterCTRL
    {
        public RSReportWinMultiValueParameterCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // In the designer, no selection handler is attached.
            if (IsDesignMode)
                return;

            this.multiSelectComboCTRL1.SelectionChanged += new welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL.MultiComboSelectionChangedEventHandler(multiSelectComboCTRL1_SelectionChanged);
        }

        public override event EventHandler ReportParamaterValueChanged;


        public override void UpdateReportParameterValue()
        {
            if (ReportParameter == null)
                return;

            // Clearing first makes Values mirror only the current selection; a null selection
            // leaves it empty.
            ReportParameter.Values.Clear();

            if (multiSelectComboCTRL1.SelectedValueMembers == null)
                return;

            foreach (RSReportParameterValidValueVO vo in multiSelectComboCTRL1.SelectedValueMembers)
            {
                ReportParameter.Values.Add(vo.Value);
            }

        }

        /// <summary>
        /// Uses already resolved values and fetches only what is still missing.
        /// </summary>
        public override void RefreshData()
        {
            RefreshData(false);

        }

        public override void RefreshData(bool force)
        {
            if (ReportParameter == null)
                return;


            if (ReportParameter.HasValidValues)
            {
                if (ReportParameter.ValidValuesResolved == null || force)
                    ReportManager.fetchValidValuesForParameter(LocalReport, ReportParameter);


                // If resolving left the values null, the combo keeps its previous data source.
                if (ReportParameter.ValidValuesResolved != null)
                {
                    multiSelectComboCTRL1.DataSource = ReportParameter.ValidValuesResolved;
                    multiSelectComboCTRL1.DisplayMember = "Label";
                }

            }

            if (ReportParameter.HasDefaultValues)
            {
                if (ReportParameter.DefaultValuesResolved == null || force)
                    ReportManager.fetchDefaultValuesForParameter(LocalReport, ReportParameter);

                if (ReportParameter.DefaultValuesResolved != null)
                {
                    // Defaults are preselected only when valid values exist, since selection must
                    // refer to combo items.
                    if (ReportParameter.ValidValuesResolved != null)
                    {
                        // Adds the valid-value objects rather than the defaults so the selection
                        // holds the same instances as the data source. Example: valid A, B, C and
                        // defaults B, C, D select B and C.
                        List<RSReportParameterValidValueVO> intersect = new List<RSReportParameterValidValueVO>();

                        foreach (RSReportParameterValidValueVO vo1 in ReportParameter.ValidValuesResolved)
                        {
                            foreach (RSReportParameterValidValueVO vo2 in ReportParameter.DefaultValuesResolved)
                            {
                                if (vo1.Value.Equals(vo2.Value))
                                {
                                    intersect.Add(vo1);
                                }
                            }
                        }

                        multiSelectComboCTRL1.SelectedValueMembers = intersect;

                        UpdateReportParameterValue();
                    }

                }
            }

            multiSelectComboCTRL1.RefreshData();

            RefreshCheckboxNULL(ReportParameter);

        }

        

        /// <summary>
        /// Checks in order: no parameter fails; a nullable parameter with NULL checked passes; an
        /// allow-blank parameter with an empty, non-null selection passes; any selected value
        /// passes; everything else, including a null selection, fails.
        /// </summary>
        public override bool ValidateData()
        {
            if (ReportParameter == null)
                return false;

            if (ReportParameter.Nullable)
                if (CheckboxNULL != null && CheckboxNULL.Checked)
                    return true;

            if (ReportParameter.AllowBlank)
                if (multiSelectComboCTRL1.SelectedValueMembers != null && multiSelectComboCTRL1.SelectedValueMembers.Count == 0)
                    return true;

            if (multiSelectComboCTRL1.SelectedValueMembers != null && multiSelectComboCTRL1.SelectedValueMembers.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Re-raises with this control as sender so listeners see the parameter control, not the
        /// inner combo.
        /// </summary>
        private void multiSelectComboCTRL1_SelectionChanged(object sender, EventArgs e)
        {

            if (this.ReportParamaterValueChanged != null)
                this.ReportParamaterValueChanged(this, e);
        }



    }
}
