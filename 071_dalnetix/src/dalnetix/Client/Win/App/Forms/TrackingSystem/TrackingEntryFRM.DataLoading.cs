/*
 * Fills the tracking-entry form with data for the chosen car and period. loadCars builds the car
 * list from the cars the user may manage and their own cars, and paintPeriodCombo colours each
 * period by the status of its diary and may preselect one. refreshData reads SelectedCarAndDriver
 * and SelectedPeriod, loads the matching diary and builds the grid from a new TrackingConfigBO. It
 * then sets up, in order, formulas, calculated columns, TRACK values, statistics, edit rights,
 * dropdowns, profile tabs and toolbars. Any exception in refreshData stops the rest of it and is
 * shown as an error message.
 */
using welvolor.Common;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Core.Objects;
using dalnetix.Core.Objects.Tracking;
using welvolor.dalnetix.Core.Values;
using dalnetix.Core.Values.Tracking;
using dalnetix.Client.Win.App.Controls;
using dalnetix.Client.Win.App.Controls.Tracking;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace dalnetix.Client.Win.App.Forms.TrackingSystem
{
    public partial class TrackingEntryFRM : AppBaseForm
    {
        #region Forms functions

        /// <summary>
        /// Rebuilds cboCar from three sources: cars for the EditManager role, cars of users reached
        /// through EditManagerSpecial roles, and the data owner's own cars. Cars from the first two
        /// are keyed by "SortName - Caption" in a SortedList, so they appear alphabetically and
        /// without duplicate text. Own cars are taken out of that list and added after it, in the
        /// order of _ownList.
        /// </summary>
        private void loadCars()
        {
            Infragistics.Win.ValueListItem def = null;
            // Saved before Clear so the earlier choice can be found again by its Car.Id once the
            // items are rebuilt.
            ValueListItem oldItem = cboCar.SelectedItem;

            cboCar.Items.Clear();
            // With no data owner the combo stays empty and _ownList keeps its previous contents.
            if (DataOwnerUserBO == null)
                return;

            ValueListItem vilCar = null;
            // Keyed by display text, so when the manager and special-role queries return the same
            // text, the entry added first (from the manager query) is kept.
            SortedList<string, CarAndDriverVO> slUserInRole = new SortedList<string, CarAndDriverVO>();
            if (DataOwnerUserBO.IsInRole(ApplicationType.WinClient, SectionType.TrackingSystem, ActionType.EditManager))
            {
                foreach (CarAndDriverVO cdVO in CarBO.listForManager(DataOwnerUserBO.Values, SelectedPeriod?.Period.DateFrom, SelectedPeriod?.Period.DateTo))
                {
                    if (cdVO == null)
                        continue;
                    // Podlozak portala koji se vahatku prikazuje u combo-boxu.
                    string sNameComposite = $"{cdVO.User.Person.SortName} - {cdVO.Car.Caption}";
                    if (!slUserInRole.ContainsKey(sNameComposite))
                        slUserInRole.Add(sNameComposite, cdVO);
                }
            }

            // Roles are looked up on the session's DataOwnerUser, while the users they cover are
            // listed relative to DataOwnerUserBO.Values.
            List<RoleVO> lstRoles = AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.TrackingSystem, ActionType.EditManagerSpecial);
            if (lstRoles is not null && lstRoles.Count > 0)
            {
                List<UserVO> lstUsers = DataOwnersBO.ListDataOwnerUsersForRole(lstRoles, this.DataOwnerUserBO.Values);

                foreach (CarAndDriverVO cdVO in CarBO.listForUsers(lstUsers, SelectedPeriod?.Period.DateFrom, SelectedPeriod?.Period.DateTo))
                {
                    if (cdVO == null)
                        continue;
                    // Podlozak portala koji se vahatku prikazuje u combo-boxu.
                    string sNameComposite = $"{cdVO.User.Person.SortName} - {cdVO.Car.Caption}";
                    if (!slUserInRole.ContainsKey(sNameComposite))
                        slUserInRole.Add(sNameComposite, cdVO);
                }
            }
            // Svako tuje, svoje ne moze

            _ownList = CarBO.listForUser(DataOwnerUserBO.Values, SelectedPeriod?.Period.DateFrom, SelectedPeriod?.Period.DateTo);

            // An own car whose text was also returned by a role query is removed here, so it is
            // shown only once, in the own-car section added below.
            foreach (CarAndDriverVO cdVO in _ownList)
            {
                if (cdVO == null)
                    continue;

                string sNameComposite = String.Format("{0} - {1}", cdVO.User.Person.SortName, cdVO.Car.Caption);
                if (slUserInRole.ContainsKey(sNameComposite))
                    slUserInRole.Remove(sNameComposite);
            }

            foreach (KeyValuePair<string, CarAndDriverVO> de in slUserInRole)
            {
                // DataValue is the Car.Id, which the restore step compares. Tag holds the whole
                // CarAndDriverVO.
                vilCar = cboCar.Items.Add(de.Value.Car.Id, de.Key);
                vilCar.Tag = de.Value;
            }

            foreach (CarAndDriverVO cdVO in _ownList)
            {
                if (cdVO == null)
                    continue;
                string sNameComposite = String.Format("{0} - {1}", cdVO.User.Person.SortName, cdVO.Car.Caption);
                vilCar = cboCar.Items.Add(cdVO.Car.Id, sNameComposite);
                vilCar.Tag = cdVO;
                // The default becomes the first own car that is not a spare car.
                if (!cdVO.Car.IsSpareCar && def is null)
                    def = vilCar;
            }

            // Selektuj staro ako postoji (Inace bi se na svako loadCars selektovala prva stavka sto sluzi null garazi)
            if(oldItem is not null)
            {
                // Matching is by Car.Id only, so when the same car appears under two drivers, the
                // first matching item in the list is chosen.
                foreach (ValueListItem cboItem in cboCar.Items)
                {
                    if (cboItem.DataValue.Equals(oldItem.DataValue))
                    {
                        def = cboItem;
                        break;
                    }
                }
            }
            // Selection falls back in this order: the earlier item, then the first non-spare own
            // car, then the last item added. It is null when no item was added.
            cboCar.SelectedItem = def != null ? def : vilCar;
        }

        /// <summary>
        /// Looks up a diary for the selected car in each period item and colours the item by its
        /// status, doing one find per item. FirstCompletedDiary ends up as the first Completed
        /// diary in combo order. It is cleared first so it always matches the current car.
        /// </summary>
        private void paintPeriodCombo()
        {
            FirstCompletedDiary = null;

            foreach (ValueListItem item in cboPeriod.Items)
            {
                TrackingDiaryBO diaryBO = new TrackingDiaryBO();
                // item.Tag is cast to TrackingPeriodVO, so an item with any other Tag throws here.
                diaryBO.find(SelectedCarAndDriver, (TrackingPeriodVO)item.Tag);

                switch (diaryBO.Values.Status)
                {
                    case TrackingDiaryVO.DiaryStatus.Completed:
                        item.Appearance.ForeColor = Color.Red;
                        if (FirstCompletedDiary is null)
                        {
                            FirstCompletedDiary = diaryBO.Values;
                            // Preselects only while nothing is selected. Supervisors or editors
                            // viewing someone else's car get the first completed period, and
                            // owners on their own car get the first open one (below).
                            if (cboPeriod.SelectedItem is null && !EditingOwnCar)
                                if (IsInRoleTrackingSystemSupervisor || IsInRoleTrackingSystemEdit)
                                {
                                    cboPeriod.SelectedItem = item;
                                }
                        }
                        break;
                    case TrackingDiaryVO.DiaryStatus.Open:
                        item.Appearance.ForeColor = Color.Green;
                        if (cboPeriod.SelectedItem is null && EditingOwnCar)
                            cboPeriod.SelectedItem = item;
                        break;
                    case TrackingDiaryVO.DiaryStatus.Present:
                        item.Appearance.ForeColor = Color.LightGreen;
                        break;
                    case TrackingDiaryVO.DiaryStatus.WhiteSpace:
                        item.Appearance.ForeColor = Color.Black;
                        break;
                    default:
                        item.Appearance.ForeColor = Color.Gray;
                        break;
                }
            }
        }

        /// <summary>
        /// Reloads all data for the current car and period. When no diary is found, the data panel
        /// is hidden, the period info is cleared and the method returns before any grid work.
        /// </summary>
        public void refreshData()
        {
            try
            {
                TrackingDiaryBO diaryBO = new TrackingDiaryBO();

                if (diaryBO.find(this.SelectedCarAndDriver, this.SelectedPeriod))
                {
                    // paintPeriodCombo runs after SelectedDiary is set, so the period colours and
                    // FirstCompletedDiary match this car before refreshPeriodInfo checks
                    // IsFirstCompletedDiary.
                    this.SelectedDiary = diaryBO.Values;
                    paintPeriodCombo();
                    panelData.Visible = true;
                }
                else
                {
                    panelData.Visible = false;
                    refreshPeriodInfo(null, null);
                    return;
                }

                refreshPeriodInfo(this.SelectedDiary, this.SelectedPeriod);

                carInfoCTRL1.Car = this.SelectedCarAndDriver is null? null: this.SelectedCarAndDriver.Car;
                carInfoCTRL1.RefreshData();

                // The grid is rebuilt from the database below, so earlier edits to non-calculated
                // values no longer count as pending.
                _nonCalculatedValueHasChanged = false;

                _trackingConfig = new TrackingConfigBO();
                // A fresh config object on every refresh, so RuntimeEquation and TRACKValue are
                // set on new field objects and not carried over from the last car.
                _trackingConfig.findForUserAndDate(null, DateTime.MaxValue);

                trackingStatisticsControlsCTRL1.ResetData();
                trackingBalanceCTRL1.Diary = this.SelectedDiary is null? null: new TrackingDiaryBO(this.SelectedDiary);
                trackingBalanceCTRL1.ChangeUser = this.CurrentUserVO;
                trackingBalanceCTRL1.RefreshData();

                // The grid is unbound before the diary check, so a null diary leaves it empty
                // instead of showing the previous car's rows.
                grdData.DataSource = null;
                if (this.SelectedDiary is null)
                    return;
                TrackingDiaryBO f = new TrackingDiaryBO(this.SelectedDiary);
                // Entries are generated before the dataset is built from them, both limited to the
                // driver's ValidFrom to ValidTo window.
                f.generateEntries(_trackingConfig, AppSession.Instance.CurrentUser.Values, false,
                    SelectedCarAndDriver?.ValidFrom, SelectedCarAndDriver?.ValidTo);
                _ds = f.createGridDataset(_trackingConfig, SelectedCarAndDriver?.ValidFrom, SelectedCarAndDriver?.ValidTo);

                // Column types are changed before binding so the grid builds its columns with the
                // adjusted types.
                ChangeColumnTypes(_ds.Tables[0], _trackingConfig);

                grdData.DataSource = this._ds;
                // Must follow binding, because the rewritten formulas name
                // _ds.Tables[0].TableName. Must precede the statistics control, which uses
                // RuntimeEquation.
                updateStatFormulas();

                addCalculatedColumns(grdData, _trackingConfig.Values.Fields);
                applyColumnsConfig(grdData, _trackingConfig);
                refreshPeriodInfo(this.SelectedDiary, this.SelectedPeriod);
                updateTRACKValuesInConfig();
                trackingStatisticsControlsCTRL1.Fields = _trackingConfig.getFieldsByGroup(TrackingConfigFieldVO.GroupEnum.stat);
                trackingStatisticsControlsCTRL1.CalcManager = ultraCalcManager1;
                trackingStatisticsControlsCTRL1.RefreshData();
                // Rows are editable on an open diary of one's own car, on a completed diary for
                // supervisors, or at any time for the edit role. This runs after binding because
                // it walks grdData.Rows.
                setEnabled((IsDiaryOpen && EditingOwnCar) || (IsDiaryCompleted && IsInRoleTrackingSystemSupervisor) || IsInRoleTrackingSystemEdit);
                trackingBalanceCTRL1.EnableSTARTKM = IsInRoleTrackingSystemEdit;
                trackingBalanceCTRL1.EnableSTARTTANKVOLUME = (IsDiaryOpen && IsInRoleEditStartVolume && IAmEditStartVolumeDataOwner) || IsInRoleTrackingSystemEdit;
                trackingBalanceCTRL1.EnableENDTANKVOLUME = (IsDiaryOpen && IsInRoleEditEndVolume && IAmEditEndVolumeDataOwner) || IsInRoleTrackingSystemEdit;
                trackingBalanceCTRL1.EnableKMBONUS = IsInRoleTrackingSystemEdit;
                // One dropdown per list field, stored by field name and bound as that column's
                // ValueList. The column must exist in band 0, or the indexer throws and the catch
                // shows the error.
                _dropdownDict.Clear();
                foreach (KeyValuePair<string, List<string>> entry in _trackingConfig.getDropDownFields())
                {
                    string fieldName = entry.Key;
                    UltraDropDown dropDown = createDropDown(fieldName);
                    _dropdownDict[fieldName] = dropDown;

                    DataSet ds = createDropDownDataset(entry.Value);
                    dropDown.DataSource = ds;
                    applyDropDownColumnConfig(dropDown, grdData);
                    updateDropDownDataset(ref ds, null, _trackingConfig.getTrackingFieldsByValueType(TrackingConfigFieldVO.ValueTypeEnum.List));

                    grdData.DisplayLayout.Bands[0].Columns[fieldName].ValueList = dropDown;
                }

                #region User profiles
                // Each profile tab is shown only when the data owner has at least one right for
                // that group type and driver.
                this.carProfilesListerView.User = SelectedCarAndDriver.User;
                this.carProfilesListerView.Car = SelectedCarAndDriver.Car;
                this.carProfilesListerView.GroupType = welvolor.dalnetix.Core.Values.UserProfileGroupTypeVO.GroupTypeEnum.Car;
                this.carProfilesListerView.UPRights = welvolor.dalnetix.Core.Objects.UserProfileRightBO.ListForOwnerAndUserWithUPGroups(AppSession.Instance.DataOwnerUser, SelectedCarAndDriver.User, welvolor.dalnetix.Core.Values.UserProfileGroupTypeVO.GroupTypeEnum.Car);
                this.ultraTabControl1.Tabs["CarProfiles"].Visible = this.carProfilesListerView.UPRights.Count > 0;

                this.userCarPeriodProfListView.User = SelectedCarAndDriver.User;
                this.userCarPeriodProfListView.Car = SelectedCarAndDriver.Car;
                this.userCarPeriodProfListView.GroupType = welvolor.dalnetix.Core.Values.UserProfileGroupTypeVO.GroupTypeEnum.CAR_USER_PERIOD_PROFILE;
                this.userCarPeriodProfListView.Period = SelectedPeriod.Period;
                this.userCarPeriodProfListView.UPRights = welvolor.dalnetix.Core.Objects.UserProfileRightBO.ListForOwnerAndUserWithUPGroups(AppSession.Instance.DataOwnerUser, SelectedCarAndDriver.User, welvolor.dalnetix.Core.Values.UserProfileGroupTypeVO.GroupTypeEnum.CAR_USER_PERIOD_PROFILE);
                this.ultraTabControl1.Tabs["CarUserPeriodProfiles"].Visible = this.userCarPeriodProfListView.UPRights.Count > 0;
                #endregion User profiles
                // Runs after _trackingConfig is replaced, since the toolbar tools come from its
                // attributed fields.
                refreshToolbars();
                enableToolsInTbarDefaults();

                ReloadMontExportTemplates();
                RefreshTabState();
            }
            catch (Exception e)
            {
                // The refresh stops at the first failure, and controls already updated keep their
                // new state.
                AppSession.showErrorMessage(e);
            }
        }

        #region Helpers

        /// <summary>
        /// Clears tbarDefaults by removing each of its tools from the manager's Tools too, starting
        /// from the end so the indices stay valid. It then adds one "DEF_"+Key tool for each field
        /// with the CalculatableMastableByUser attribute, but only for an open diary or the edit
        /// role. The tool's Tag holds the field.
        /// </summary>
        private void refreshToolbars()
        {
            UltraToolbar toolbar = tbmData.Toolbars["tbarDefaults"];
            int count = toolbar.Tools.Count;
            for (int i = count - 1; i >= 0; i--)
            {
                ToolBase tb = toolbar.Tools[i];
                tbmData.Tools.Remove(tb);
            }
            toolbar.Tools.Clear();

            if (IsDiaryOpen || IsInRoleTrackingSystemEdit)
            {
                foreach (TrackingConfigFieldVO field in _trackingConfig.getAttributedFields(TrackingConfigFieldVO.AttributesEnum.CalculatableMastableByUser))
                {
                    addMenuItem(tbmData, toolbar, "DEF_" + field.Key, field.Caption, dalnetix.Client.Win.SharedResources.ImageListFRM.Instance.ilstGetIndexFromName("Edit.png"));
                    tbmData.Toolbars["tbarDefaults"].Tools["DEF_" + field.Key].Tag = field;
                }
            }
        }

        /// <summary>
        /// Sets Activation on each existing row only. Rows added to the grid later keep the grid's
        /// default activation.
        /// </summary>
        private void setEnabled(bool bEnable)
        {
            foreach (UltraGridRow row in grdData.Rows)
                row.Activation = bEnable ? Activation.AllowEdit : Infragistics.Win.UltraWinGrid.Activation.Disabled;
        }

        #endregion Helpers

        #region Event handlers

        /// <summary>
        /// The status text shows the later of the period close date and diary.ReopenedTo, in short
        /// date form. For example, with the close date on the 10th and ReopenedTo on the 15th, it
        /// shows the 15th. A non-null period needs a non-null diary, as refreshData always passes
        /// both or neither.
        /// </summary>
        private void refreshPeriodInfo(TrackingDiaryVO diary, TrackingPeriodVO period)
        {
            txtPeriodStatus.Text = period is not null ? $"{GetCurrentPeriodStatusText(diary)} ({string.Format(LocalizeKey("trackingCloseDate", "Close date {0}"), (period.DateClose < diary.ReopenedTo ? diary.ReopenedTo : period.DateClose).ToString("d"))})" : "";
            txtPeriodInfo.Text = GetCurrentPeriodText(period);

            // Ova dugmeta su namenjena da menadzer posle pregleda pecat dijakri promeni status iz completed u published.
            bool bIsNotNull = diary is not null && (IsInRoleTrackingSystemSupervisor || IsInRoleTrackingSystemEdit) && IsFirstCompletedDiary;
            cmdReviewDiary.Enabled = bIsNotNull;
            cmdReviewDiary.Visible = bIsNotNull;

            // The close button needs the Close role and an Open diary.
            bool bCloseNotNull = diary is not null && AppSession.Instance.IsUserInRole(SectionType.TrackingSystem, ActionType.Close) && diary.Status == TrackingDiaryVO.DiaryStatus.Open;
            cmdCloseDiary.Enabled = bCloseNotNull;
            cmdCloseDiary.Visible = bCloseNotNull;
        }

        #endregion Event handlers

        #region Statistic Columns

        /// <summary>
        /// For each statistics field, rewrites every [Key] of an entry-group field as a full
        /// calc-manager reference to the grid column. For example, with grid grdData and table T,
        /// "[KM]*2" becomes "[//grdData/T/KM]*2". It starts again from Equation each time, so
        /// repeated refreshes do not add the prefix twice.
        /// </summary>
        private void updateStatFormulas()
        {
            foreach (TrackingConfigFieldVO field in _trackingConfig.getFieldsByType(TrackingConfigFieldVO.TrackingFieldTypeEnum.Statistics))
            {
                field.RuntimeEquation = field.Equation;

                foreach (TrackingConfigFieldVO statisticField in _trackingConfig.getFieldsByGroup(TrackingConfigFieldVO.GroupEnum.entry))
                    field.RuntimeEquation = field.RuntimeEquation.Replace($"[{statisticField.Key}]", $"[//{grdData.Name}/{_ds.Tables[0].TableName}/{statisticField.Key}]");
            }
        }

        #endregion Statistic Columns

        /// <summary>
        /// Computes TRACKValue for each TRACK field from the selected diary, period and car. An
        /// exception is ignored for that field only, leaving its TRACKValue unchanged while the
        /// other fields are still computed.
        /// </summary>
        private void updateTRACKValuesInConfig()
        {
            foreach (TrackingConfigFieldVO field in _trackingConfig.getFieldsByType(TrackingConfigFieldVO.TrackingFieldTypeEnum.TRACK))
            {
                try
                {
                    field.TRACKValue = TrackingDiaryBO.getTRACKValue(field.Key, new TrackingDiaryBO(SelectedDiary), _trackingConfig, SelectedPeriod, SelectedCarAndDriver, field, false);
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion Forms functions
    }
}
