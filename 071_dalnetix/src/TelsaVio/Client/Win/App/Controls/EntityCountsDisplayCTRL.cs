/*
 * Shows a grid, inside a group box, of entity counts for the object set in ReferencedObject,
 * fetched as a DataSet from PersonBO.GetEntityCounts. A caller sets ReferencedObject and then
 * calls refreshData, which is the only method here that loads data. refreshData binds the result,
 * hides or relabels rows based on the user's roles and localized keys, and restyles every column
 * except ENTITY, turning date captions into month numbers. The constructor builds the controls and
 * then applies runtime styling. The grid's InitializeLayout handler makes the grid read-only with
 * row selection.
 */
#region Using Directives

using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;

#endregion Using Directives


namespace TelsaVio.Client.Win.App.Controls
{

    public class EntityCountsDisplayCTRL : AppBaseUserControl
    {

        #region Private Members

        private System.ComponentModel.Container components = null;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdMain;
        private IValueObject _refObj = null;
        private Infragistics.Win.Misc.UltraGroupBox grpMain;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Hidden keeps the designer from writing this property into InitializeComponent. Setting
        /// it does not reload anything, so refreshData must be called afterwards.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IValueObject ReferencedObject
        {
            get { return _refObj; }
            set { _refObj = value; }
        }

        #endregion Public Properties

        #region Contructors

        public EntityCountsDisplayCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        #endregion Contructors

        #region IDisposable Implementations

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion IDisposable Implementations

        #region Public Functions

        System.DateTime _dateFrom = System.DateTime.Today.AddMonths(-9);
        System.DateTime _dateTo = System.DateTime.Today.AddMonths(+2);

        ArrayList _countsList = new ArrayList();

        public void refreshData()
        {
            // With no referenced object, the grid keeps whatever it last showed.
            if (_refObj == null)
            {
                return;
            }

            List<CoStateTypeVO> costateTypeVOList = CoStateTypeSL.Instance.List.ToList();
            // DISCARDED is taken out of a copy so that state type is not in the filter sent to
            // GetEntityCounts, while the shared static list keeps it.
            costateTypeVOList.Remove(CoStateTypeSL.Instance.getItemByKey("DISCARDED"));

            List<System.Guid> coStateTypeList = costateTypeVOList.Select(x => x.Id).ToList();
            List<System.Guid> tOrderStateTypeList = AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().VisibleTOrderStates;

            // An empty id list is sent as null rather than as an empty list, and the other three
            // filter arguments are always null.
            DataSet rawResult = PersonBO.GetEntityCounts(ReferencedObject.Id, null, coStateTypeList.Count > 0 ? coStateTypeList : null, tOrderStateTypeList.Count > 0 ? tOrderStateTypeList : null, null, null);
            // Columns are looked up by key in band 0 below, so the bound result must have an
            // ENTITY column there.
            grdMain.DataSource = rawResult;

            grdMain.DisplayLayout.Bands[0].Columns["ENTITY"].Width = 15;
            foreach (UltraGridRow oRow in grdMain.Rows)
            {
                // The raw code is read before the cell value is overwritten, so the ACT check
                // compares against the code and not the localized text.
                string entityLabel = oRow.Cells["ENTITY"].Text;
                if (entityLabel == "ACT" && !AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.PERSON_ACTIVITY_LIST))
                {
                    // Activity rows stay bound but are hidden from users lacking the
                    // PERSON_ACTIVITY_LIST right in the Contracts section.
                    oRow.Hidden = true;
                }
                // The key is built from the code, so ACT gives entity_counter_ACT, and the code
                // itself is passed as the second argument.
                oRow.Cells["ENTITY"].Value = LocalizeKey("entity_counter_" + entityLabel, entityLabel);
                oRow.Cells["ENTITY"].ToolTipText = LocalizeKey("entity_counter_tooltip_" + entityLabel, entityLabel);

            }

            foreach (Infragistics.Win.UltraWinGrid.UltraGridColumn oCol in grdMain.DisplayLayout.Bands[0].Columns)
            {
                // The label column gets a fixed width of 30 and an empty header, and it skips the
                // styling below.
                if (oCol.Key == "ENTITY")
                {
                    oCol.Width = 30;
                    oCol.Header.Caption = "";
                    continue;
                }

                System.DateTime dtTmp = System.DateTime.MinValue;
                // A caption that parses as a date is cut to its month number, so a March column
                // reads 3. Captions that don't parse keep their text.
                if (System.DateTime.TryParse(oCol.Header.Caption, out dtTmp))
                {
                    oCol.Header.Caption = dtTmp.Month.ToString();
                }
                // Integer division into 13 equal slots after a 20-pixel allowance. At the designer
                // width of 280, each column is (280 - 20) / 13 = 20 pixels.
                oCol.Width = (grdMain.Width - 20) / 13;
                // Even column indexes give a remainder of 0 and the first blue pair. Odd ones give
                // a nonzero remainder (index 3 gives -1) and the second pair, so neighbouring
                // columns alternate shades.
                oCol.Header.Appearance.BackColor = oCol.CellAppearance.BackColor = System.Math.IEEERemainder(oCol.Index, 2) == 0 ? Color.FromArgb(223, 238, 255) : Color.FromArgb(223, 223, 255);
                oCol.Header.Appearance.BackColor2 = System.Math.IEEERemainder(oCol.Index, 2) == 0 ? Color.FromArgb(60, 148, 255) : Color.FromArgb(60, 60, 255);
                oCol.Header.Appearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
                oCol.Header.Appearance.ThemedElementAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
                oCol.Header.Appearance.FontData.SizeInPoints = 6;
            }
        }

        #endregion Public Functions

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.grdMain = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.grpMain = new Infragistics.Win.Misc.UltraGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpMain)).BeginInit();
            this.grpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdMain
            // 
            this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMain.Location = new System.Drawing.Point(3, 16);
            this.grdMain.Name = "grdMain";
            this.grdMain.Size = new System.Drawing.Size(280, 132);
            this.grdMain.TabIndex = 19;
            this.grdMain.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdMain_InitializeLayout);
            // 
            // grpMain
            // 
            this.grpMain.Controls.Add(grdMain);
            this.grpMain.Dock = DockStyle.Fill;
            this.grpMain.Location = new System.Drawing.Point(0, 0);
            this.grpMain.Name = "grpMain";
            this.grpMain.Size = new System.Drawing.Size(286, 151);
            this.grpMain.TabIndex = 20;
            this.grpMain.Text = "Entities calendar";
            // 
            // EntityCountsDisplayCTRL
            // 
            this.Controls.Add(this.grpMain);
            this.Name = "EntityCountsDisplayCTRL";
            this.Size = new System.Drawing.Size(286, 151);
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpMain)).EndInit();
            this.grpMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code

        #region Private Functions

        private void InitializeComponents()
        {
            // In the designer, style resources, localization and grid styling are all skipped.
            if (IsDesignMode)
            {
                return;
            }

            welvolor.Common.Utils.WinFormStyleHelper.Instance.LoadResources(this);

            this.BackColor = System.Drawing.Color.Transparent;

            localizeUserControlControls(this);

            grdMain.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;

            grdMain.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.None;
            grdMain.DisplayLayout.Appearance.BackColor = System.Drawing.Color.Transparent;
            grdMain.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            grdMain.DisplayLayout.AutoFitColumns = true;
        }

        #endregion Private Functions

        /// <summary>
        /// Runs when the grid sets up a layout, such as after refreshData assigns DataSource. It
        /// turns off row selectors, column resizing and editing, and centers cell text.
        /// </summary>
        private void grdMain_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {

            Infragistics.Win.UltraWinGrid.UltraGridLayout l = e.Layout;

            l.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;

            l.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;

            l.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            l.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            l.Override.AllowUpdate = DefaultableBoolean.False;
            l.Override.CellClickAction = CellClickAction.RowSelect;
            l.Override.CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.Character;
            l.Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
        }
    }
}
