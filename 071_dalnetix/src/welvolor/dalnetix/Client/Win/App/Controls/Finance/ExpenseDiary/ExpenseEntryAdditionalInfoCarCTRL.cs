/*
 * Shows the car-tracking fields of an expense diary entry and writes their edited values back into
 * that entry. InitializeComponents loads the tracking configuration into SearchConfig and fills
 * the car combo with cars valid on the selected date. Choosing a car or changing the date calls
 * RefreshData, which rebuilds one caption, editor and info-label row for each tracking value
 * returned for that car, date and entry type. Each row is kept in addedObjectsAndCtrls with its
 * EDEntryTrackingEntryVO, so PopulateObjects can copy editor text into those entries and then
 * store the description and paid-by-VISA flag on Entry. edTrackingEntry, which InsertControls
 * reads and extends, is created by PreloadEDTracking or cmbCar_ValueChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using dalnetix.Core.Values.Tracking;
using dalnetix.Core.Objects.Tracking;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary
{
    /// <summary>
    /// Car-related additional info user control
    /// </summary>
    public class ExpenseEntryAdditionalInfoCarCTRL : ExpenseEntryAdditionalInfoBaseCTRL
    {
        /// <summary>
        /// Ties one generated row's controls to the tracking entry it edits and to the config field
        /// that chose its editor type.
        /// </summary>
        private class GuiToObjects
        {
            public Control Ctrl { get; set; }
            public UltraLabel Label { get; set; }
            public EDEntryTrackingEntryVO TrackValue { get; set; }
            public TrackingConfigFieldVO ConfigField { get; set; }
            public UltraLabel InfoLabel { get; set; }

            public GuiToObjects(Control pCtrl, UltraLabel pLbl, EDEntryTrackingEntryVO pTrackVal, TrackingConfigFieldVO pConfig, UltraLabel pInfoLbl)
            {
                Ctrl = pCtrl;
                Label = pLbl;
                TrackValue = pTrackVal;
                ConfigField = pConfig;
                InfoLabel = pInfoLbl;
            }
        }

        #region Variables

        /// <summary>
        /// Generated rows only. ClearAddedControls takes them out of the table and empties this
        /// list, and EnableEdit and PopulateObjects walk it.
        /// </summary>
        private List<GuiToObjects> addedObjectsAndCtrls = new List<GuiToObjects>();
        /// <summary>
        /// MinValue means no original date was given, and DateChanged then reports no change.
        /// </summary>
        private DateTime _OriginalDate = DateTime.MinValue;

        /// <summary>
        /// Stays true while RefreshData clears and rebuilds the rows, and the table's Paint handler
        /// checks it.
        /// </summary>
        private bool _tlpIsChanging = false;
        private bool _isChanged = false;

        public override bool IsChanged
        {
            get { return _isChanged; }
            set { _isChanged = value; }
        }

        /// <summary>
        /// Holds one tracking entry per field. InsertControls matches entries by
        /// TrackingValue.Field and appends any that are missing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<EDEntryTrackingEntryVO> edTrackingEntry { get; set; }
        /// <summary>
        /// The list from the last RefreshData query. When it is null, RefreshData adds no rows.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<TrackingValueVO> TrackingValues { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime OriginalDate
        {
            get { return _OriginalDate; }
            set { _OriginalDate = value; }
        }
        private TrackingConfigBO _searchConfig = new TrackingConfigBO();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TrackingConfigBO SearchConfig
        {
            get { return _searchConfig; }
            set { _searchConfig = value; }
        }

        /// <summary>
        /// Example: with OriginalDate on 1 March and an entry date of 2 March the result is true,
        /// while an unset OriginalDate always gives false.
        /// </summary>
        public bool DateChanged
        {
            get
            {
                if (OriginalDate == DateTime.MinValue)
                    return false;
                if (OriginalDate != Entry.Values.Date)
                    return true;
                return false;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CarVO SelectedCar
        {
            // The CarVO is read from the CarAndDriverVO kept in the selected item's Tag.
            get
            {
                if (cmbCar.SelectedItem == null)
                    return null;
                return ((cmbCar.SelectedItem.Tag as CarAndDriverVO).Car as CarVO);
            }
            set
            {
                // A null car clears the selection instead of searching.
                if (value == null)
                {
                    cmbCar.SelectedIndex = -1;
                    return;
                }
                // Items are matched by car Id, not by reference, so a freshly loaded CarVO still
                // finds its item.
                foreach (ValueListItem vlItem in cmbCar.Items)
                {
                    if ((vlItem.Tag as CarAndDriverVO).Car.Id == value.Id)
                    {
                        cmbCar.SelectedItem = vlItem;
                        break;
                    }
                }
                // When no listed item has this Id, for example because the car falls outside the
                // date filter, the car is passed to CarBO.find and appended as a new item with no
                // driver, so a stored entry can still show its car.
                if (cmbCar.SelectedItem == null || !(cmbCar.SelectedItem.Tag as CarAndDriverVO).Car.Id.Equals(value.Id))
                {
                    global::dalnetix.Core.Objects.Tracking.CarBO.find(value);
                    ValueListItem vlCarsId = cmbCar.Items.Add(value.Id, String.Format("{0}", value.Caption));
                    vlCarsId.Tag = new CarAndDriverVO(value, null);
                    cmbCar.SelectedItem = vlCarsId;
                }
            }
        }
        #endregion

        #region Method

        public ExpenseEntryAdditionalInfoCarCTRL()
        {
            // The control starts hidden, with double buffering turned on before the designer
            // controls are built.
            this.Visible = false;
            this.DoubleBuffered = true;
            InitializeComponent();
        }


        /// <summary>
        /// Refreshes all data in this user control
        /// </summary>
        public override void RefreshData()
        {

            // Without an entry there is no type or date to query tracking values for.
            if (Entry == null)
                return;

            // The flag is set and layout suspended before the old rows are removed, so the table
            // is not laid out again for each removed or added control.
            _tlpIsChanging = true;
            grpAddInfo.SuspendLayout();
            tlpAdditionalInfo.SuspendLayout();
            ClearAddedControls();

            bool editable;
            // Uses the selected date when one is set and the entry's own date otherwise. The
            // editable flag comes back through the out parameter and is applied to the new editors
            // below.
            TrackingValues = global::dalnetix.Core.Objects.Tracking.TrackingDiaryBO.getTrackingValueList(
                SearchConfig, SelectedCar, (SelectedDate != DateTime.MinValue ? SelectedDate : Entry.Values.Date), Entry.Values.Type.TypeKey, out editable);
            // The old rows are already gone at this point, so only the static rows stay. Layout
            // and the flag are restored just as on the normal exit.
            if (TrackingValues == null)
            {
                grpAddInfo.ResumeLayout();
                tlpAdditionalInfo.ResumeLayout();
                _tlpIsChanging = false;
                return;
            }
            InsertControls();
            lstDescription.Text = Entry.Values.Description;
            chkPaidVisa.Checked = Entry.Values.PaidVisa;

            // This must run after InsertControls, because EnableEdit touches only rows already
            // listed in addedObjectsAndCtrls.
            EnableEdit(editable);

            // When mirror income is off, the checkbox and its placeholder label are removed from
            // the table, not just hidden, so their row takes no space.
            if (!AppSession.Instance.SystemInfo.Values.ED_CREATE_MIRROR_INCOME)
            {
                chkPaidVisa.Visible = false;
                tlpAdditionalInfo.Controls.Remove(chkPaidVisa);
                tlpAdditionalInfo.Controls.Remove(lblEmptySpace);
            }

            grpAddInfo.ResumeLayout();
            tlpAdditionalInfo.ResumeLayout();
            _tlpIsChanging = false;
        }

        //Dodaje controle 
        private void InsertControls()
        {

            // Each value yields three cells, a caption, an editor and an info label, which fill
            // the table's three columns.
            foreach (TrackingValueVO trackVal in TrackingValues)
            {
                try
                {
                    TrackingValueVO actualValue = trackVal;
                    EDEntryTrackingEntryVO valAmount;

                    // An existing entry for the same Field keeps its value and takes the fresh
                    // TrackingValue. A new entry gets the current car and diary entry and is
                    // appended, so edTrackingEntry grows to cover every field shown.
                    if (edTrackingEntry.Exists(p => p.TrackingValue.Field == actualValue.Field))
                    {
                        valAmount = edTrackingEntry.Find(p => p.TrackingValue.Field == actualValue.Field);
                        valAmount.TrackingValue = trackVal;
                    }
                    else
                    {
                        valAmount = new EDEntryTrackingEntryVO();
                        valAmount.TrackingValue = trackVal;
                        valAmount.Car = SelectedCar;
                        valAmount.EDEntry = Entry.Values;
                        edTrackingEntry.Add(valAmount);
                    }

                    // Don't add Control by default
                    Control TrackControl;

                    // The config field's ValueType decides which editor is built.
                    TrackingConfigFieldVO configField = SearchConfig.getFieldByKey(trackVal.Field);

                    switch (configField.ValueType)
                    {
                        // An empty stored value shows as 0. For example, "" becomes 0 and "12"
                        // becomes 12.
                        case TrackingConfigFieldVO.ValueTypeEnum.WholeNumber:
                            TrackControl = new UltraNumericEditor();
                            ((UltraNumericEditor)TrackControl).NumericType = NumericType.Integer;
                            ((UltraNumericEditor)TrackControl).Nullable = true;
                            ((UltraNumericEditor)TrackControl).NullText = "";
                            ((UltraNumericEditor)TrackControl).Value = (valAmount.Value != "") ? int.Parse(valAmount.Value) : 0;
                            ((UltraNumericEditor)TrackControl).StyleSetName = IGStyleSetName;
                            break;
                        // A comma is turned into a dot before an invariant parse, so "12,5"
                        // becomes 12.5. A null or empty value shows as 0.
                        case TrackingConfigFieldVO.ValueTypeEnum.DecimalNumber:
                        case TrackingConfigFieldVO.ValueTypeEnum.Double:
                            TrackControl = new UltraNumericEditor();
                            ((UltraNumericEditor)TrackControl).NumericType = NumericType.Double;
                            ((UltraNumericEditor)TrackControl).Nullable = true;
                            ((UltraNumericEditor)TrackControl).NullText = "";
                            ((UltraNumericEditor)TrackControl).FormatString = "### ### ##0.00#";
                            ((UltraNumericEditor)TrackControl).Value = (valAmount.Value != null && valAmount.Value != "" ? double.Parse(valAmount.Value.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture) : 0);
                            ((UltraNumericEditor)TrackControl).StyleSetName = IGStyleSetName;
                            break;
                        // An empty stored value falls back to the current time. Otherwise the text
                        // is parsed with DateTime.Parse.
                        case TrackingConfigFieldVO.ValueTypeEnum.Date:
                            TrackControl = new UltraDateTimeEditor();
                            ((UltraDateTimeEditor)TrackControl).DateTime = (valAmount.Value != "" ? DateTime.Parse(valAmount.Value) : DateTime.Now);
                            ((UltraDateTimeEditor)TrackControl).StyleSetName = IGStyleSetName;
                            break;
                        case TrackingConfigFieldVO.ValueTypeEnum.Time:
                            TrackControl = new UltraDateTimeEditor();
                            ((UltraDateTimeEditor)TrackControl).DateTime = (valAmount.Value != "" ? DateTime.Parse(valAmount.Value) : DateTime.Now);
                            ((UltraDateTimeEditor)TrackControl).StyleSetName = IGStyleSetName;
                            break;
                        case TrackingConfigFieldVO.ValueTypeEnum.String:
                            TrackControl = new UltraTextEditor();
                            ((UltraTextEditor)TrackControl).Text = valAmount.Value;
                            ((UltraTextEditor)TrackControl).StyleSetName = IGStyleSetName;
                            break;
                        // Any other value type gets no row at all, because continue also skips the
                        // caption and info label.
                        default:
                            continue;
                    }


                    // Tag holds the config field, which valAmount_GotFocus reads to choose the
                    // editor type it casts to.
                    TrackControl.Name = trackVal.Field;
                    TrackControl.Width = 250;
                    TrackControl.Tag = configField;
                    TrackControl.Margin = new Padding(3, 3, 3, 3);
                    // Both focus and click select the whole content.
                    TrackControl.GotFocus += new EventHandler(valAmount_GotFocus);
                    TrackControl.Click += new EventHandler(valAmount_GotFocus);
                    TrackControl.TextChanged += new EventHandler(event_ValueChanged);

                    // Add Label
                    UltraLabel TrackLabel = new UltraLabel();
                    TrackLabel.Text = configField.Caption;
                    TrackLabel.Dock = DockStyle.Fill;
                    TrackLabel.AutoSize = true;
                    TrackLabel.Margin = new Padding(3, 6, 3, 3);
                    TrackLabel.StyleSetName = IGStyleSetName;

                    // The info label is always added so that every row fills three cells. It gets
                    // text only when the tracking diary holds a non-empty value that differs from
                    // this entry's value, for example when the diary has "120" and the entry is
                    // still blank.
                    UltraLabel PreviousLabel = new UltraLabel();
                    if (trackVal.Value != null && trackVal.Value != string.Empty && trackVal.Value != valAmount.Value)
                    {
                        PreviousLabel.Text = "(" + LocalizeKey("ED_Track_ThereAlreadyIs", "On this cell in Tracking diary already is: ") + trackVal.Value + ")";
                    }
                    PreviousLabel.Dock = DockStyle.Fill;
                    PreviousLabel.AutoSize = true;
                    PreviousLabel.Margin = new Padding(3, 6, 3, 3);
                    PreviousLabel.StyleSetName = IGStyleSetName;

                    // The row is recorded before it is added to the table, so ClearAddedControls
                    // can find it on the next refresh.
                    addedObjectsAndCtrls.Add(new GuiToObjects(TrackControl, TrackLabel, valAmount, configField, PreviousLabel));


                    // Frst control is label, then we must add control
                    tlpAdditionalInfo.Controls.Add(TrackLabel);
                    tlpAdditionalInfo.Controls.Add(TrackControl);
                    tlpAdditionalInfo.Controls.Add(PreviousLabel);

                }
                catch { }
            }
        }

        /// <summary>
        /// Only generated rows are removed. The description, car and checkbox rows from the
        /// designer stay in place.
        /// </summary>
        private void ClearAddedControls()
        {
            foreach (GuiToObjects gtos in addedObjectsAndCtrls)
            {
                tlpAdditionalInfo.Controls.Remove(gtos.Ctrl);
                tlpAdditionalInfo.Controls.Remove(gtos.Label);
                tlpAdditionalInfo.Controls.Remove(gtos.InfoLabel);
            }
            addedObjectsAndCtrls.Clear();
        }

        /// <summary>
        /// The config is loaded before the car combo is filled, because setting the combo selection
        /// can raise cmbCar_ValueChanged, which calls RefreshData and reads SearchConfig.
        /// </summary>
        public override void InitializeComponents()
        {
            LoadTrackingConfig();
            PopulateCarCombo();
            localizeUserControlControls(this);
        }

        // Loads static tracking config
        private void LoadTrackingConfig()
        {
            // Fills the shared SearchConfig instance that RefreshData and InsertControls query.
            SearchConfig.findForUserAndDate(null, DateTime.MaxValue);
        }

        /// <summary>
        /// Combo box with car list 
        /// </summary>
        private void PopulateCarCombo()
        {
            // After the loop this holds the last item added and serves as the fallback selection.
            ValueListItem vlCarsId = null;
            ValueListItem oldSelectedValue = cmbCar.SelectedItem;
            ValueListItem selectedCarFromList = null;
            cmbCar.Items.Clear();

            // Lists cars of the diary's owner, or of the session's data owner when there is no
            // diary.
            var carList = new List<CarAndDriverVO>(global::dalnetix.Core.Objects.Tracking.CarBO.listForUser(
                Diary == null ? AppSession.Instance.DataOwnerUser.Values : Diary.Values.Owner, null, null
                ));

            foreach (CarAndDriverVO vlCar in carList)
            {

                if (vlCar == null)
                    continue; // As long as we have error in db

                // A default date means the range is open at that end. For example, a default
                // ValidTo becomes MaxValue and never excludes a car, while a ValidTo of 10 Jan
                // with a selected date of 15 Jan skips that car.
                var validTo = vlCar.ValidTo == default(DateTime) ? DateTime.MaxValue : vlCar.ValidTo;
                if (validTo < SelectedDate)
                    continue;

                var validFrom = vlCar.ValidFrom == default(DateTime) ? DateTime.MinValue : vlCar.ValidFrom;
                if (validFrom > SelectedDate)
                    continue;
                else
                {
                    vlCarsId = cmbCar.Items.Add(vlCar.Car.Id, vlCar.Car.Caption);
                    vlCarsId.Tag = vlCar;
                    // The last non-spare car in the list becomes the default choice.
                    if (!vlCar.Car.IsSpareCar)
                        selectedCarFromList = vlCarsId;
                }
            }

            // A previous selection whose DataValue (the car Id) is still listed wins over the
            // non-spare default.
            if (oldSelectedValue != null)
            {
                foreach (ValueListItem vli in cmbCar.Items)
                {
                    if (vli.DataValue.Equals(oldSelectedValue.DataValue))
                    {
                        selectedCarFromList = vli;
                        break;
                    }
                }
            }

            //Select car 
            cmbCar.SelectedItem = selectedCarFromList != null ? selectedCarFromList : vlCarsId;
        }

        /// <summary>
        /// Only the generated tracking editors are switched. The description and car combo keep
        /// their state.
        /// </summary>
        public override void EnableEdit(bool isEditable)
        {
            foreach (GuiToObjects gtBo in addedObjectsAndCtrls)
            {
                gtBo.Ctrl.Enabled = isEditable;
            }
        }

        // Returns true if populated OK, false if there was some error or validation failed
        public override bool PopulateObjects()
        {
            // Check only controls are populated and populate objects
            foreach (GuiToObjects gtBo in addedObjectsAndCtrls)
            {
                // Editors with empty text are skipped, so their tracking entries keep their
                // earlier value.
                if (gtBo.Ctrl.Text == "")
                    continue;
                switch (gtBo.ConfigField.ValueType)
                {
                    case TrackingConfigFieldVO.ValueTypeEnum.WholeNumber:
                    case TrackingConfigFieldVO.ValueTypeEnum.DecimalNumber:
                    case TrackingConfigFieldVO.ValueTypeEnum.Double:
                        // Numbers are stored with a dot separator, the same form InsertControls
                        // parses back.
                        gtBo.TrackValue.Value = ((UltraNumericEditor)gtBo.Ctrl).Value.ToString().Replace(',', '.');
                        break;
                    case TrackingConfigFieldVO.ValueTypeEnum.Date:
                    case TrackingConfigFieldVO.ValueTypeEnum.Time:
                        // Dates and times are stored with ToString and read back through
                        // DateTime.Parse in InsertControls.
                        gtBo.TrackValue.Value = ((UltraDateTimeEditor)gtBo.Ctrl).DateTime.ToString();
                        break;
                    case TrackingConfigFieldVO.ValueTypeEnum.String:
                        gtBo.TrackValue.Value = gtBo.Ctrl.Text;
                        break;
                }
            }
            // Only selected cars
            if (cmbCar.SelectedItem == null)
            {
                AppMessageBox.Show(LocalizeKey("valmsgSelectCar", "Please select a car from the list."), LocalizeKey("Validation", "Validation"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            //Set values in Entry
            Entry.Values.Description = lstDescription.Text.Trim();

            // PaidVisa is copied when either setting is on, although the checkbox's presence in
            // the table depends only on mirror income.
            if (AppSession.Instance.SystemInfo.Values.ED_CREATE_MIRROR_INCOME || AppSession.Instance.SystemInfo.Values.ED_PL_Customisation)
            {
                Entry.Values.PaidVisa = chkPaidVisa.Checked;
            }

            return true;
        }

        /// <summary>
        /// IsChanging makes the description and checkbox handlers ignore the events raised while
        /// the combo is refilled.
        /// </summary>
        public override void InitializeDropDowns()
        {
            IsChanging = true;
            //List of cars
            PopulateCarCombo();


            IsChanging = false;
        }

        public override void ResetEntry()
        {
            // Setting null clears the combo selection through the SelectedCar setter.
            SelectedCar = null;
            lstDescription.Text = "";
            lstDescription.Items.Clear();
        }

        public override void SelectedTypeChanged(bool pUserDefaultDescription, EntryTypeVO pEntryType)
        {
            // The description is cleared only when the type really changes. The base class then
            // runs, and the description list is reloaded for the new type.
            if (SelectedEntryType != null && !SelectedEntryType.IsIdEqual(pEntryType))
            {
                lstDescription.Text = "";
            }
            base.SelectedTypeChanged(pUserDefaultDescription, pEntryType);
            refreshDescriptionDropDown(pEntryType);
        }

        public override void SelectedPaymentTypeChanged(EDPaymentTypeVO pPaymentType)
        {
        }

        public override void SelectedDateChanged(DateTime pSelectedDate)
        {
            // The base call goes first, so SelectedDate is updated before the car filter and the
            // tracking query use it.
            base.SelectedDateChanged(pSelectedDate);
            PopulateCarCombo();
            RefreshData();
        }
        #endregion
        #region GuiEventHendlear
        private void cmbCar_ValueChanged(object sender, EventArgs e)
        {
            // Creates the list if it is missing. Otherwise every existing tracking entry is moved
            // to the newly selected car before the rows are rebuilt.
            if (edTrackingEntry == null)
            {
                edTrackingEntry = new List<EDEntryTrackingEntryVO>();
            }
            else
            {
                foreach (EDEntryTrackingEntryVO v in edTrackingEntry)
                {
                    v.Car = SelectedCar;
                }
            }
            RefreshData();
            event_ValueChanged(sender, e);
        }

        private void valAmount_GotFocus(object sender, EventArgs e)
        {
            // The field type in the control's Tag matches the editor type InsertControls created
            // for it, so each cast finds the right control.
            switch ((sender as Control).Tag as TrackingConfigFieldVO)
            {
                case var vt when vt.ValueType.Equals(TrackingConfigFieldVO.ValueTypeEnum.WholeNumber) ||
                               vt.ValueType.Equals(TrackingConfigFieldVO.ValueTypeEnum.DecimalNumber) ||
                               vt.ValueType.Equals(TrackingConfigFieldVO.ValueTypeEnum.Double):
                    (sender as UltraNumericEditor).SelectAll();
                    break;
                case var vt when vt.ValueType.Equals(TrackingConfigFieldVO.ValueTypeEnum.Date) ||
                                vt.ValueType.Equals(TrackingConfigFieldVO.ValueTypeEnum.Time):
                    (sender as UltraDateTimeEditor).SelectAll();
                    break;
                case var vt when vt.ValueType.Equals(TrackingConfigFieldVO.ValueTypeEnum.String):
                    (sender as UltraTextEditor).SelectAll();
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region Auxiliary section
        /// <summary>
        /// The current description text is kept across the reload of the items, even when it
        /// matches none of them.
        /// </summary>
        private void refreshDescriptionDropDown(EntryTypeVO pEntryType)
        {
            //Selected description
            string oldDesccription = lstDescription.Text;
            lstDescription.Items.Clear();
            foreach (EntryDescriptionVO vt in TelsaVio.Core.Objects.StaticLists.ExpenseDiaryEntryDescriptionSL.Instance.getListForEntryType(pEntryType))
            {
                ValueListItem vlItem = lstDescription.Items.Add(vt.Id, vt.Description);
                vlItem.Tag = vt;
            }

            //Return value 
            lstDescription.Text = oldDesccription;
        }
        #endregion

        internal void PreloadEDTracking()
        {
            // Loads the stored tracking entries for this diary entry. The car of the first one
            // becomes the selection, and the SelectedCar setter may add it to the combo.
            edTrackingEntry = EDEntryTrackingEntryBO.FindForEDEntry(Entry.Values);
            if (edTrackingEntry != null)
            {
                SelectedCar = edTrackingEntry[0].Car;
            }
            else
            {
                edTrackingEntry = new List<EDEntryTrackingEntryVO>();
            }
        }

        private void tlpAdditionalInfo_Paint(object sender, PaintEventArgs e)
        {
            // Acts only on paints that arrive while RefreshData has _tlpIsChanging set.
            if (_tlpIsChanging)
            {
                e.Dispose();
            }
        }

        private void lstDescription_ValueChanged(object sender, EventArgs e)
        {
            // Ignored during programmatic refills. Otherwise SetDescription gets both the selected
            // item and the text, since typed text may match no item.
            if (IsChanging)
                return;
            SetDescription(lstDescription.SelectedItem, lstDescription.Text);
            event_ValueChanged(sender, e);
        }

        private void ChkPaidVisa_CheckedChanged(object sender, EventArgs e)
        {
            if (IsChanging)
                return;
            event_ValueChanged(sender, e);
        }

        private void event_ValueChanged(object sender, EventArgs e)
        {
        }

        private IContainer components;
        private Infragistics.Win.Misc.UltraGroupBox grpAddInfo;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL tlpAdditionalInfo;
        private Infragistics.Win.Misc.UltraLabel lblChooseCar;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbCar;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor lstDescription;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkPaidVisa;
        private Infragistics.Win.Misc.UltraLabel lblEmptySpace;

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container that owns the custom table panel before the base
            // disposal.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a three-by-three table holds description, car and checkbox rows, and
        /// the generated tracking rows are appended after them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpAddInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.tlpAdditionalInfo = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL(this.components);
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.lstDescription = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblChooseCar = new Infragistics.Win.Misc.UltraLabel();
            this.cmbCar = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.chkPaidVisa = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblEmptySpace = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.grpAddInfo)).BeginInit();
            this.grpAddInfo.SuspendLayout();
            this.tlpAdditionalInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPaidVisa)).BeginInit();
            this.SuspendLayout();
            this.grpAddInfo.Controls.Add(this.tlpAdditionalInfo);
            this.grpAddInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpAddInfo.Location = new System.Drawing.Point(0, 0);
            this.grpAddInfo.Name = "grpAddInfo";
            this.grpAddInfo.Size = new System.Drawing.Size(646, 206);
            this.grpAddInfo.TabIndex = 10;
            this.grpAddInfo.Text = "Additional Info";
            this.tlpAdditionalInfo.AutoSize = true;
            this.tlpAdditionalInfo.ColumnCount = 3;
            this.tlpAdditionalInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpAdditionalInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpAdditionalInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpAdditionalInfo.Controls.Add(this.lblDescription, 0, 0);
            this.tlpAdditionalInfo.Controls.Add(this.lstDescription, 1, 0);
            this.tlpAdditionalInfo.Controls.Add(this.lblChooseCar, 0, 1);
            this.tlpAdditionalInfo.Controls.Add(this.cmbCar, 1, 1);
            this.tlpAdditionalInfo.Controls.Add(this.chkPaidVisa, 1, 2);
            this.tlpAdditionalInfo.Controls.Add(this.lblEmptySpace, 0, 2);
            this.tlpAdditionalInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpAdditionalInfo.Location = new System.Drawing.Point(3, 16);
            this.tlpAdditionalInfo.Name = "tlpAdditionalInfo";
            this.tlpAdditionalInfo.RowCount = 3;
            this.tlpAdditionalInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAdditionalInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAdditionalInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAdditionalInfo.Size = new System.Drawing.Size(640, 74);
            this.tlpAdditionalInfo.TabIndex = 21;
            this.tlpAdditionalInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.tlpAdditionalInfo_Paint);
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(3, 6);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(64, 14);
            this.lblDescription.TabIndex = 22;
            this.lblDescription.Text = "Description:";
            this.tlpAdditionalInfo.SetColumnSpan(this.lstDescription, 2);
            this.lstDescription.Location = new System.Drawing.Point(77, 3);
            this.lstDescription.Name = "lstDescription";
            this.lstDescription.Size = new System.Drawing.Size(300, 21);
            this.lstDescription.TabIndex = 23;
            this.lstDescription.ValueChanged += new System.EventHandler(this.lstDescription_ValueChanged);
            this.lblChooseCar.AutoSize = true;
            this.lblChooseCar.Location = new System.Drawing.Point(3, 33);
            this.lblChooseCar.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lblChooseCar.Name = "lblChooseCar";
            this.lblChooseCar.Size = new System.Drawing.Size(68, 14);
            this.lblChooseCar.TabIndex = 20;
            this.lblChooseCar.Text = "Choose Car:";
            this.tlpAdditionalInfo.SetColumnSpan(this.cmbCar, 2);
            this.cmbCar.Location = new System.Drawing.Point(77, 30);
            this.cmbCar.Name = "cmbCar";
            this.cmbCar.Size = new System.Drawing.Size(300, 21);
            this.cmbCar.TabIndex = 21;
            this.cmbCar.ValueChanged += new System.EventHandler(this.cmbCar_ValueChanged);
            this.tlpAdditionalInfo.SetColumnSpan(this.chkPaidVisa, 2);
            this.chkPaidVisa.Location = new System.Drawing.Point(77, 57);
            this.chkPaidVisa.Name = "chkPaidVisa";
            this.chkPaidVisa.Size = new System.Drawing.Size(115, 14);
            this.chkPaidVisa.TabIndex = 29;
            this.chkPaidVisa.Text = "Paid by VISA";
            this.lblEmptySpace.AutoSize = true;
            this.lblEmptySpace.Location = new System.Drawing.Point(3, 60);
            this.lblEmptySpace.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lblEmptySpace.Name = "lblEmptySpace";
            this.lblEmptySpace.Size = new System.Drawing.Size(0, 0);
            this.lblEmptySpace.TabIndex = 31;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpAddInfo);
            this.Name = "ExpenseEntryAdditionalInfoCarCTRL";
            this.Size = new System.Drawing.Size(646, 206);
            ((System.ComponentModel.ISupportInitialize)(this.grpAddInfo)).EndInit();
            this.grpAddInfo.ResumeLayout(false);
            this.grpAddInfo.PerformLayout();
            this.tlpAdditionalInfo.ResumeLayout(false);
            this.tlpAdditionalInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lstDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPaidVisa)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
