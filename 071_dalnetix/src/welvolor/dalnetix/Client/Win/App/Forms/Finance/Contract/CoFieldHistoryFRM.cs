/*
 * Shows the change history of one contract field value as a read-only grid and, for numeric
 * fields, as a chart. The constructor builds the designer controls, then localizes, styles and
 * relabels the grid columns. InitializeForm picks the field value out of its parameters and calls
 * RefreshData. RefreshData loads the history rows, reformats date values, binds the grid, builds
 * chart points, sets the header label and decides whether the Label column is shown. RefreshData
 * reads _coFieldValue, so InitializeForm must set it first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using welvolor.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using Infragistics.Win.UltraWinGrid;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Core.Objects.Finance.Contract;


namespace welvolor.dalnetix.Client.Win.App.Forms.Finance.Contract
{
    public class CoFieldHistoryFRM : AppBaseForm
    {

        /// <summary>
        /// The field value whose history is shown; set by InitializeForm and read throughout
        /// RefreshData.
        /// </summary>
        CoFieldValueVO _coFieldValue;


        public CoFieldHistoryFRM()
        {
            this.InitializeComponent();
            // Runs after the designer code so the grid band and columns it relabels already exist.
            this.InitializeComponents();
        }

        private void InitializeComponents()
        {

            //localize form
            this.Text = LocalizeKey("CoFieldHistory_frmCaption", base.Text);
            base.localizeFormControls(this);

            //apply visual styles
            WinFormStyleHelper.Instance.LoadResources(this);

            Icon = ImageListFRM.GetIcon(ImageListFRM.Icons.DocumentEdit);

            // Each Exists check lets a column drop out of the layout without throwing. The "H:mm"
            // format replaces the designer's "hh:mm", so a change at 14:05 shows as 14:05 rather
            // than 02:05.
            if (grdMain.DisplayLayout.Bands.Count > 0)
            {
                if (grdMain.DisplayLayout.Bands[0].Columns.Exists(nameof(CoValueHistoryVO.CreatedDate)))
                {
                    grdMain.DisplayLayout.Bands[0].Columns[nameof(CoValueHistoryVO.CreatedDate)].Header.Caption = this.LocalizeKey("colVALID_FROM", "Valid from");
                    grdMain.DisplayLayout.Bands[0].Columns[nameof(CoValueHistoryVO.CreatedDate)].Format = "dd.MM.yyyy H:mm";
                }
                if (grdMain.DisplayLayout.Bands[0].Columns.Exists(nameof(CoValueHistoryVO.ChangedDate)))
                {
                    grdMain.DisplayLayout.Bands[0].Columns[nameof(CoValueHistoryVO.ChangedDate)].Header.Caption = this.LocalizeKey("colVALID_TO", "Valid to");
                    grdMain.DisplayLayout.Bands[0].Columns[nameof(CoValueHistoryVO.ChangedDate)].Format = "dd.MM.yyyy H:mm";
                }
                if (grdMain.DisplayLayout.Bands[0].Columns.Exists(nameof(CoValueHistoryVO.Value)))
                {
                    grdMain.DisplayLayout.Bands[0].Columns[nameof(CoValueHistoryVO.Value)].Header.Caption = this.LocalizeKey("colPROFILE_VALUE", "Value");
                }
                if (grdMain.DisplayLayout.Bands[0].Columns.Exists(nameof(CoValueHistoryVO.Label)))
                {
                    grdMain.DisplayLayout.Bands[0].Columns[nameof(CoValueHistoryVO.Label)].Header.Caption = this.LocalizeKey("colPROFILE_LABEL", "Label");
                }
                if (grdMain.DisplayLayout.Bands[0].Columns.Exists(nameof(CoValueHistoryVO.ChangeUserSortName)))
                {
                    grdMain.DisplayLayout.Bands[0].Columns[nameof(CoValueHistoryVO.ChangeUserSortName)].Header.Caption = this.LocalizeKey("colPROFILE_CHANGEUSER", "Change user");
                }
            }
        }

        public override void InitializeForm(params object[] parameters)
        {
            // If several CoFieldValueVO parameters are passed, the last one is kept; parameters of
            // other types are ignored.
            foreach (var parameter in parameters)
            {
                CoFieldValueVO currentfieldValue = parameter as CoFieldValueVO;
                if (currentfieldValue != null)
                {
                    _coFieldValue = currentfieldValue;
                }
            }

            RefreshData();
        }

        private void RefreshData()
        {
            List<CoValueHistoryVO> listHistoryValues;
            listHistoryValues = CoValueHistoryBO.GetHistoryForCoFieldValue(_coFieldValue);

            // For date fields, history values that parse as dates are rewritten in place as short
            // dates in the current culture, before binding. Values that fail to parse are shown
            // unchanged.
            if (_coFieldValue.COField.Type == "date")
            {
                foreach (CoValueHistoryVO p in listHistoryValues)
                {
                    DateTime dt;
                    if (DateTime.TryParse(p.Value, out dt))
                    {
                        p.Value = dt.ToShortDateString();
                    }
                }
            }

            this.bsHistoryValues.DataSource = listHistoryValues;
            // Passing false tells the grid to reread the items only, not the column schema, which
            // the designer already fixed to CoValueHistoryVO.
            this.bsHistoryValues.ResetBindings(false);

            // The chart is hidden when there are no rows or the field type is neither "double" nor
            // "integer".
            if (listHistoryValues != null && listHistoryValues.Count > 0)
            {
                if (_coFieldValue.COField.Type == "double" || _coFieldValue.COField.Type == "integer")
                {
                    List<App.Controls.HistoryChart> listPointValues = listHistoryValues.Select(i =>
                    {
                        decimal val;
                        // Commas become dots before an invariant-culture parse, so "1,5" charts as
                        // 1.5. "1,234.5" becomes "1.234.5", fails to parse, returns null and is
                        // dropped by the following Where. Each point is plotted at the row's
                        // ChangedDate.
                        if (!decimal.TryParse(i.Value.Replace(',', '.'), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out val)) return null;
                        return new App.Controls.HistoryChart
                        {
                            Date = i.ChangedDate,
                            Value = val
                        };
                    }).Where(p => p != null).ToList();

                    // The final argument is true only for "integer" fields.
                    App.Controls.HistoryChart.ConfigureChart(ChartMain, listPointValues, _coFieldValue.COField.Type == "integer");
                }
                else
                {
                    ChartMain.Visible = false;
                }
            }
            else
            {
                ChartMain.Visible = false;
            }

            lblProfileName.Text = _coFieldValue.COField.DisplayName;

            if (grdMain.DisplayLayout.Bands.Count > 0)
            {
                if (grdMain.DisplayLayout.Bands[0].Columns.Exists(nameof(CoValueHistoryVO.Label)))
                {
                    // The Label column is hidden when every row's label is an empty string, and
                    // also when there are no rows, since All returns true for an empty list.
                    grdMain.DisplayLayout.Bands[0].Columns[nameof(CoValueHistoryVO.Label)].Hidden = listHistoryValues.All(p => p.Label == "");
                }
            }
        }

        /// <summary> 
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container owns the panels and the binding source created with it, so
            // disposing it releases them too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("CoValueHistoryVO", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SyncName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Value");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Label");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("COField");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IdContract");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IdCoType");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ChangeUserSortName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Id");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CreatedDate", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Descending, false);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CreatedUser");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ChangedDate");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ChangedUser");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LockedDate");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LockedUser");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn15 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DisplayName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn16 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Flag");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn17 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Origin");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn18 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ValidFrom");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn19 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ValidTo");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn20 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsLocked");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn21 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsNew");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn22 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsLoaded");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn23 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("BeTypeNumber");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn24 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsDirty");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn25 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MonitorDirty");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.lblProfileName = new Infragistics.Win.Misc.UltraLabel();
            this.grdMain = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ChartMain = new Infragistics.Win.DataVisualization.UltraDataChart();
            this.cmdClose = new Infragistics.Win.Misc.UltraButton();
            this.panBottom = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.lblCoFieldHistory = new Infragistics.Win.Misc.UltraLabel();
            this.panTop = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.bsHistoryValues = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChartMain)).BeginInit();
            this.panBottom.SuspendLayout();
            this.panTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsHistoryValues)).BeginInit();
            this.SuspendLayout();
            // 
            // lblProfileName
            // 
            this.lblProfileName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            appearance2.TextHAlignAsString = "Left";
            this.lblProfileName.Appearance = appearance2;
            this.lblProfileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblProfileName.Location = new System.Drawing.Point(392, 10);
            this.lblProfileName.Name = "lblProfileName";
            this.lblProfileName.Size = new System.Drawing.Size(391, 24);
            this.lblProfileName.TabIndex = 1;
            this.lblProfileName.Text = "[Profile Name]";
            // 
            // grdMain
            // 
            this.grdMain.DataSource = this.bsHistoryValues;
            appearance4.BackColor = System.Drawing.SystemColors.Window;
            appearance4.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.grdMain.DisplayLayout.Appearance = appearance4;
            this.grdMain.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn1.Header.VisiblePosition = 5;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn1.Width = 31;
            ultraGridColumn2.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn2.Header.VisiblePosition = 0;
            ultraGridColumn2.Width = 194;
            ultraGridColumn3.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn3.Header.VisiblePosition = 1;
            ultraGridColumn3.Width = 208;
            ultraGridColumn4.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn4.Header.VisiblePosition = 8;
            ultraGridColumn4.Hidden = true;
            ultraGridColumn4.Width = 19;
            ultraGridColumn5.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn5.Header.VisiblePosition = 9;
            ultraGridColumn5.Hidden = true;
            ultraGridColumn5.Width = 76;
            ultraGridColumn6.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn6.Header.VisiblePosition = 10;
            ultraGridColumn6.Hidden = true;
            ultraGridColumn6.Width = 76;
            ultraGridColumn7.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn7.Header.VisiblePosition = 4;
            ultraGridColumn7.Width = 175;
            ultraGridColumn8.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn8.Header.VisiblePosition = 11;
            ultraGridColumn8.Hidden = true;
            ultraGridColumn8.Width = 76;
            ultraGridColumn9.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn9.Format = "dd.MM.yyyy hh:mm";
            ultraGridColumn9.Header.VisiblePosition = 2;
            ultraGridColumn9.Width = 167;
            ultraGridColumn10.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn10.Header.VisiblePosition = 12;
            ultraGridColumn10.Hidden = true;
            ultraGridColumn10.Width = 31;
            ultraGridColumn11.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn11.Format = "dd.MM.yyyy hh:mm";
            ultraGridColumn11.Header.VisiblePosition = 3;
            ultraGridColumn11.Width = 194;
            ultraGridColumn12.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn12.Header.VisiblePosition = 13;
            ultraGridColumn12.Hidden = true;
            ultraGridColumn12.Width = 31;
            ultraGridColumn13.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn13.Header.VisiblePosition = 14;
            ultraGridColumn13.Hidden = true;
            ultraGridColumn13.Width = 27;
            ultraGridColumn14.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn14.Header.VisiblePosition = 15;
            ultraGridColumn14.Hidden = true;
            ultraGridColumn14.Width = 31;
            ultraGridColumn15.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn15.Header.VisiblePosition = 16;
            ultraGridColumn15.Hidden = true;
            ultraGridColumn15.Width = 31;
            ultraGridColumn16.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn16.Header.VisiblePosition = 17;
            ultraGridColumn16.Hidden = true;
            ultraGridColumn16.Width = 31;
            ultraGridColumn17.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn17.Header.VisiblePosition = 18;
            ultraGridColumn17.Hidden = true;
            ultraGridColumn17.Width = 16;
            ultraGridColumn18.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn18.Header.VisiblePosition = 6;
            ultraGridColumn18.Hidden = true;
            ultraGridColumn18.Width = 80;
            ultraGridColumn19.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn19.Header.VisiblePosition = 7;
            ultraGridColumn19.Hidden = true;
            ultraGridColumn19.Width = 52;
            ultraGridColumn20.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn20.Header.VisiblePosition = 19;
            ultraGridColumn20.Hidden = true;
            ultraGridColumn20.Width = 23;
            ultraGridColumn21.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn21.Header.VisiblePosition = 20;
            ultraGridColumn21.Hidden = true;
            ultraGridColumn21.Width = 23;
            ultraGridColumn22.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn22.Header.VisiblePosition = 21;
            ultraGridColumn22.Hidden = true;
            ultraGridColumn22.Width = 23;
            ultraGridColumn23.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn23.Header.VisiblePosition = 22;
            ultraGridColumn23.Hidden = true;
            ultraGridColumn23.Width = 31;
            ultraGridColumn24.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn24.Header.VisiblePosition = 23;
            ultraGridColumn24.Hidden = true;
            ultraGridColumn24.Width = 23;
            ultraGridColumn25.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn25.Header.VisiblePosition = 24;
            ultraGridColumn25.Hidden = true;
            ultraGridColumn25.Width = 26;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10,
            ultraGridColumn11,
            ultraGridColumn12,
            ultraGridColumn13,
            ultraGridColumn14,
            ultraGridColumn15,
            ultraGridColumn16,
            ultraGridColumn17,
            ultraGridColumn18,
            ultraGridColumn19,
            ultraGridColumn20,
            ultraGridColumn21,
            ultraGridColumn22,
            ultraGridColumn23,
            ultraGridColumn24,
            ultraGridColumn25});
            this.grdMain.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.grdMain.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdMain.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance5.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance5.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance5.BorderColor = System.Drawing.SystemColors.Window;
            this.grdMain.DisplayLayout.GroupByBox.Appearance = appearance5;
            appearance6.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdMain.DisplayLayout.GroupByBox.BandLabelAppearance = appearance6;
            this.grdMain.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance7.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance7.BackColor2 = System.Drawing.SystemColors.Control;
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance7.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdMain.DisplayLayout.GroupByBox.PromptAppearance = appearance7;
            this.grdMain.DisplayLayout.MaxColScrollRegions = 1;
            this.grdMain.DisplayLayout.MaxRowScrollRegions = 1;
            appearance8.BackColor = System.Drawing.SystemColors.Window;
            appearance8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grdMain.DisplayLayout.Override.ActiveCellAppearance = appearance8;
            appearance9.BackColor = System.Drawing.SystemColors.Highlight;
            appearance9.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.grdMain.DisplayLayout.Override.ActiveRowAppearance = appearance9;
            this.grdMain.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdMain.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.grdMain.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            this.grdMain.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdMain.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdMain.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.grdMain.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdMain.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdMain.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance10.BackColor = System.Drawing.SystemColors.Window;
            this.grdMain.DisplayLayout.Override.CardAreaAppearance = appearance10;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            appearance11.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.grdMain.DisplayLayout.Override.CellAppearance = appearance11;
            this.grdMain.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.grdMain.DisplayLayout.Override.CellPadding = 0;
            appearance12.BackColor = System.Drawing.SystemColors.Control;
            appearance12.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance12.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance12.BorderColor = System.Drawing.SystemColors.Window;
            this.grdMain.DisplayLayout.Override.GroupByRowAppearance = appearance12;
            appearance13.TextHAlignAsString = "Left";
            this.grdMain.DisplayLayout.Override.HeaderAppearance = appearance13;
            this.grdMain.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdMain.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance14.BackColor = System.Drawing.SystemColors.Window;
            appearance14.BorderColor = System.Drawing.Color.Silver;
            this.grdMain.DisplayLayout.Override.RowAppearance = appearance14;
            this.grdMain.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance15.BackColor = System.Drawing.SystemColors.ControlLight;
            this.grdMain.DisplayLayout.Override.TemplateAddRowAppearance = appearance15;
            this.grdMain.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdMain.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMain.Location = new System.Drawing.Point(0, 40);
            this.grdMain.Name = "grdMain";
            this.grdMain.Size = new System.Drawing.Size(940, 138);
            this.grdMain.TabIndex = 13;
            this.grdMain.Text = "ultraGrid1";
            // 
            // ChartMain
            // 
            this.ChartMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ChartMain.Location = new System.Drawing.Point(0, 178);
            this.ChartMain.Name = "ChartMain";
            this.ChartMain.Size = new System.Drawing.Size(940, 221);
            this.ChartMain.TabIndex = 10;
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Location = new System.Drawing.Point(747, 4);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(180, 23);
            this.cmdClose.TabIndex = 4;
            this.cmdClose.Text = "Close";
            // 
            // panBottom
            // 
            this.panBottom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panBottom.Controls.Add(this.cmdClose);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBottom.Location = new System.Drawing.Point(0, 399);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(940, 32);
            this.panBottom.TabIndex = 11;
            // 
            // lblCoFieldHistory
            // 
            this.lblCoFieldHistory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            appearance1.TextHAlignAsString = "Right";
            this.lblCoFieldHistory.Appearance = appearance1;
            this.lblCoFieldHistory.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCoFieldHistory.Location = new System.Drawing.Point(105, 10);
            this.lblCoFieldHistory.Name = "lblCoFieldHistory";
            this.lblCoFieldHistory.Size = new System.Drawing.Size(280, 24);
            this.lblCoFieldHistory.TabIndex = 0;
            this.lblCoFieldHistory.Text = "History of:";
            // 
            // panTop
            // 
            this.panTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panTop.Controls.Add(this.lblProfileName);
            this.panTop.Controls.Add(this.lblCoFieldHistory);
            this.panTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTop.Location = new System.Drawing.Point(0, 0);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(940, 40);
            this.panTop.TabIndex = 12;
            // 
            // bsHistoryValues
            // 
            this.bsHistoryValues.DataSource = typeof(welvolor.dalnetix.Core.Values.Finance.Contract.CoValueHistoryVO);
            // 
            // CoFieldHistoryFRM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(940, 431);
            this.Controls.Add(this.grdMain);
            this.Controls.Add(this.ChartMain);
            this.Controls.Add(this.panBottom);
            this.Controls.Add(this.panTop);
            this.Name = "CoFieldHistoryFRM";
            this.Text = "CoFieldHistoryFRM";
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChartMain)).EndInit();
            this.panBottom.ResumeLayout(false);
            this.panTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bsHistoryValues)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraLabel lblProfileName;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdMain;
        private Infragistics.Win.DataVisualization.UltraDataChart ChartMain;
        private Infragistics.Win.Misc.UltraButton cmdClose;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panBottom;
        private Infragistics.Win.Misc.UltraLabel lblCoFieldHistory;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panTop;
        /// <summary>
        /// Sits between grid and history list. Its designer data source is the CoValueHistoryVO
        /// type, so the grid has its columns before RefreshData supplies rows.
        /// </summary>
        private BindingSource bsHistoryValues;
    }
}
