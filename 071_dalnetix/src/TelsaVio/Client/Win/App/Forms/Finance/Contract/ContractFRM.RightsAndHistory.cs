/*
 * Works out the contract form's access rights, builds the status-history label rows, fills the
 * print-template combo and the state-machine toolbar, and binds the contract entry grid.
 * LoadRights asks the state machine for the roles that match the Contracts section, the contract's
 * state and owner. If there is no View right it aborts the dialog; otherwise it sets edit controls
 * and toolbar tools for each action type, then loads print templates, link buttons and the role
 * combo. initializeItemsDS can add an empty entry for each allocated cost center, passes entries
 * through DataEntries to add secondary-currency amounts, and binds them sorted to grdData. The
 * header and history methods both append to tlpStatus in date, days, name order, so the header
 * comes first only if it is created before the entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinToolbars;

using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Values;

using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Shared;

using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;

using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    public partial class ContractFRM : AppBaseForm, IObjectSelector
    {
        #region Methods
        /// <summary>
        /// Creates the labels for the history items.
        /// </summary>
        private void createLabelHistoryHeader()
        {
            var lblDate = new UltraLabel
            {
                Text = dalnetix.Client.Win.SharedStrings.Resources.Strings.date,
                AutoSize = true,
                Dock = DockStyle.Left,
                StyleSetName = IGStyleSetName,
                Margin = new Padding(10, 3, 3, 3),
            };
            // Only the header labels are bold; the per-entry labels built in setLabelHistory keep
            // the style set's font.
            lblDate.Appearance.FontData.Bold = DefaultableBoolean.True;
            tlpStatus.Controls.Add(lblDate);

            var lblDaysCount = new UltraLabel
            {
                Text = dalnetix.Client.Win.SharedStrings.Resources.Strings.lblDaysCount,
                AutoSize = true,
                Dock = DockStyle.Right,
                StyleSetName = IGStyleSetName,
                Margin = new Padding(10, 3, 3, 3),
            };
            lblDaysCount.Appearance.FontData.Bold = DefaultableBoolean.True;
            tlpStatus.Controls.Add(lblDaysCount);

            var lblName = new UltraLabel
            {
                Text = dalnetix.Client.Win.SharedStrings.Resources.Strings.grdData_STATE_NAME,
                AutoSize = true,
                Dock = DockStyle.Left,
                StyleSetName = IGStyleSetName,
                Margin = new Padding(10, 3, 3, 3),
            };
            lblName.Appearance.FontData.Bold = DefaultableBoolean.True;
            tlpStatus.Controls.Add(lblName);
        }

        /// <summary>
        /// Creates a label for history item.
        /// </summary>
        /// <param name="pName"></param>
        /// <param name="pDateTime"></param>
        /// <param name="daysPassed"></param>
        private void setLabelHistory(string pName, DateTime pDateTime, int daysPassed)
        {
            // The date label, day-count label and name label are added in the same order as the
            // header labels, so each entry's cells follow the header's columns.
            var lblDate = new UltraLabel
            {
                Text = pDateTime.ToString("dd.MM. yyyy"),
                AutoSize = true,
                Dock = DockStyle.Left,
                StyleSetName = IGStyleSetName,
                Margin = new Padding(10, 3, 3, 3)
            };
            tlpStatus.Controls.Add(lblDate);

            // Unlike the header's right-docked days label, this label fills its cell with centred
            // text.
            var lblDayCount = new UltraLabel
            {
                Text = daysPassed.ToString(),
                AutoSize = true,
                Dock = DockStyle.Fill,
                Appearance = { TextHAlign = HAlign.Center },
                StyleSetName = IGStyleSetName,
                Margin = new Padding(10, 3, 3, 3)
            };
            tlpStatus.Controls.Add(lblDayCount);

            var lblName = new UltraLabel
            {
                Text = pName,
                AutoSize = true,
                Dock = DockStyle.Left,
                StyleSetName = IGStyleSetName,
                Margin = new Padding(10, 3, 3, 3)
            };
            tlpStatus.Controls.Add(lblName);
        }

        /// <summary>
        /// Gets the rights for combination of SectionType (SectionContract) and Contract's State.
        /// </summary>
        /// <returns>List of rights</returns>
        private List<RoleVO> GetRightsForSectionAndState()
        {
            // The rights depend on the current state and owner, so a state change needs a fresh
            // call to get the matching roles.
            return AppSession.Instance.StateMachine.GetRightsForSectionAndState(
                SectionType.Contracts, _contract.Values.State, _contract.Values.Owner, AppSession.Instance.DataOwnerUser.Values);
        }

        /// <summary>
        /// Load Rights
        /// </summary>
        private List<RoleVO> LoadRights()
        {
            // The custom-field link lists start disabled and are re-enabled only when the role has
            // both Edit and LinkCustomFieldsObjects.
            lstCoType.Enabled = false;
            lstManufacturer.Enabled = false;
            lstCoProduct.Enabled = false;
            List<RoleVO> _rights = GetRightsForSectionAndState();

            // A null list, an empty list and a list without a View right are all treated alike:
            // the user is warned and the form closes.
            if (_rights == null || _rights.Count == 0 || !_rights.Any(r => r.Definition.ActionType == ActionType.View))
            {
                StyledMessageBoxFRM.Show(LocalizeKey("MSG_Warning", "Warning"),
                                         LocalizeKey("MSG_NoRights", "You don't have enough rights for viewing this contract."),
                                         StyledMessageBoxFRM.StyledMessageBoxButton.Ok,
                                         StyledMessageBoxFRM.StyledMessageBoxImage.Denied);
                // Setting DialogResult to Abort closes a modal form. The unchanged rights, which
                // may be null, are returned without touching any other control.
                DialogResult = DialogResult.Abort;
                return _rights;
            }

            // An Edit right puts the controls in editable mode. Without it the controls are set
            // read-only.
            RoleVO role = _rights.Find(r => r.Definition.ActionType == ActionType.Edit);
            if (role != null)
            {
                _canEditByRole = true;
                enableControl(true);

                RoleVO role2 = _rights.Find(r => r.Definition.ActionType == ActionType.LinkCustomFieldsObjects);
                if (role2 != null)
                {
                    lstCoType.Enabled = true;
                    lstManufacturer.Enabled = true;
                    lstCoProduct.Enabled = true;
                }
            }
            else
            {
                _canEditByRole = false;
                // Reaching this branch means the guard above found a View right, so read-only mode
                // is applied.
                RoleVO roleRead = _rights.Find(r => r.Definition.ActionType == ActionType.View);
                if (roleRead != null) { enableControl(false); }
            }

            // Each toolbar tool is checked with Exists before use, so the form works with toolbars
            // that omit Print or ExportPDF.
            if (_rights.Find(r => r.Definition.ActionType == ActionType.Print) != null)
            {
                if (tbmMain.Tools.Exists("tbMain_Print")) { tbmMain.Tools["tbMain_Print"].SharedProps.Enabled = true; }
            }
            else { if (tbmMain.Tools.Exists("tbMain_Print")) { tbmMain.Tools["tbMain_Print"].SharedProps.Enabled = false; } }

            if (_rights.Find(r => r.Definition.ActionType == ActionType.Export) != null)
            {
                if (tbmMain.Tools.Exists("tbMain_ExportPDF")) { tbmMain.Tools["tbMain_ExportPDF"].SharedProps.Enabled = true; }
            }
            else { if (tbmMain.Tools.Exists("tbMain_ExportPDF")) { tbmMain.Tools["tbMain_ExportPDF"].SharedProps.Enabled = false; } }

            // Import of custom fields needs both the session-wide Import role and an Edit right
            // for the current state. The Excel import and export tools depend only on the session
            // roles.
            if (tbmMain.Tools.Exists("tbMain_ImportCustomFields"))
                tbmMain.Tools["tbMain_ImportCustomFields"].SharedProps.Visible = AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.Import) && _rights.Find(r => r.Definition.ActionType == ActionType.Edit) != null;

            if (tbmMain.Tools.Exists("tbMain_ImportCustomFieldsFromExcel"))
                tbmMain.Tools["tbMain_ImportCustomFieldsFromExcel"].SharedProps.Visible = AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.ImportFieldsFromXLS);

            if (tbmMain.Tools.Exists("tbMain_ExportCustomFieldsToExcel"))
                tbmMain.Tools["tbMain_ExportCustomFieldsToExcel"].SharedProps.Visible = AppSession.Instance.IsUserInRole(SectionType.Contracts, ActionType.ExportFieldsToXLS);

            // Adding attachments follows the Create right for this state. Signing follows the
            // SignAttachment right. Refreshing attachments is always enabled.
            if (_rights.Find(r => r.Definition.ActionType == ActionType.Create) != null)
            {
                if (tbmAttachment.Tools.Exists("tbData_AddAttachment")) { tbmAttachment.Tools["tbData_AddAttachment"].SharedProps.Enabled = true; }
            }
            else { if (tbmAttachment.Tools.Exists("tbData_AddAttachment")) { tbmAttachment.Tools["tbData_AddAttachment"].SharedProps.Enabled = false; } }

            if (tbmAttachment.Tools.Exists("tbData_SignAttachment"))
            {
                if (_rights.Find(r => r.Definition.ActionType == ActionType.SignAttachment) != null)
                {
                    tbmAttachment.Tools["tbData_SignAttachment"].SharedProps.Enabled = true;
                }
                else
                {
                    tbmAttachment.Tools["tbData_SignAttachment"].SharedProps.Enabled = false;
                }
            }
            tbmAttachment.Tools["tbData_RefreshAttachment"].SharedProps.Enabled = true;

            // Print templates depend on state and type, so they are reloaded together with the
            // rights.
            LoadPrintTemplates();
            lstSupplierPicker.Enabled = true;

            EnableLinkButtons();

            // enable svih toolbar dugmica za FSM
            foreach (var tool in tbmMain.Toolbars["tbData_FSM"].Tools)
            {
                // Every tool on the tbData_FSM toolbar is enabled here, whatever rights were
                // found.
                tool.SharedProps.Enabled = true;
            }

            // enable combo
            PopulateRoleCombo();

            return _rights;
        }

        /// <summary>
        /// This method loads of filters the print templates in the print ComboControl on the corresponding TB.
        /// </summary>
        private void LoadPrintTemplates(ManufacturerVO man = null)
        {
            // With no state or no type the combo is left as it was, and no template lookup is
            // made.
            if (_contract.Values.State != null && _contract.Values.Type != null)
            {
                ValueList vl = new ValueList();
                // Without an explicit manufacturer, the one from the contract's product is used.
                // If there is no product, man stays null for the template query.
                if (man == null && this.Contract.Product != null)
                {
                    man = Dalnetix.Consulting.Business.PortfolioService.Instance.GetProductManufacturer(Contract.Product.Id);
                }
                foreach (CoTempVO vo in CoTempBO.GetTemplatesForUserRightsAndState(AppSession.Instance.DataOwnerUser.Roles, _contract.Values.State, _contract.Values.Type, man))
                {
                    // Each item stores the template object as its data value and the template name
                    // as its display text.
                    vl.ValueListItems.Add(vo, vo.Name);
                }

                if (tbmMain.Tools.Exists("tbMain_cmbPrintTemplate"))
                {
                    ((ComboBoxTool)tbmMain.Tools["tbMain_cmbPrintTemplate"]).ValueList = vl;
                    ((ComboBoxTool)tbmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedIndex = (vl.ValueListItems != null && vl.ValueListItems.Count > 0) && MS.PreselectPrintTemplateInCombo ? 0 : -1;
                }
            }

        }

        private void LoadNextStates()
        {
            // The toolbar refreshes asynchronously from the current state and owner. The
            // precondition handler gets the contract and the data owner user so it can check each
            // possible next state.
            _stateMachineToolbar.RefreshAsync(_contract.Values.State, _contract.Values.Owner, null, Name, new CoPreconditionHandler(_contract, AppSession.Instance.DataOwnerUser));
        }

        /// <summary>
        /// Initializes and populates the DataSource object which serves as a Datasource for the UltraGrid.
        /// </summary>
        private void initializeItemsDS()
        {
            try
            {
                //javni sektor
                List<CoEntryVO> entriesIn = DataEntries(_contract.Values.DisplayEntries).Cast<CoEntryVO>().ToList();

                // Cost-center rows are added only in amounts-only display mode. Here _date is
                // assigned, so DataEntries uses the date set earlier in the first call above and
                // the new one in the second call below.
                if (MS.DisplayGridOnlyInAmounts)
                {
                    // dohvatam KC-je i primarnu valutu
                    _date = _contract.Values.SignatureDate == DateTime.MinValue ? _contract.Values.CreatedDate : _contract.Values.SignatureDate;

                    // The date is the signature date, or the created date when the signature date
                    // is DateTime.MinValue. For example, an unsigned contract created 10.03.2021
                    // uses that date.
                    _priCur = CurrencyBO.getPrimaryCurrencyForDate(_date);

                    // redovi za te KC stavljaju se u ugovor, osim ako red vec postoji
                    foreach (BERelationCCALLOCVO cc in CostCenterBO.listAllocatedForRefObj(_contract.Values.Owner))
                    {
                        // A cost center that already has an entry is skipped, so repeated calls
                        // add no duplicate rows.
                        if (entriesIn.Any(p => p.CostCenter.Id.Equals(cc.CostCenter.Id)))
                            continue;

                        // With this flag, only cost centers in a product group are kept. With the
                        // next flag, only those in a person group are kept. With both flags, a
                        // group must be both.
                        if (MS.DisplayGridOnlyInAmounts_FilterOutPersonalCC && !cc.CostCenter.Group.IsProductCCG)
                            continue;

                        if (MS.DisplayGridOnlyInAmounts_FilterOutProductCC && !cc.CostCenter.Group.IsPersonCCG)
                            continue;

                        // The new entry takes the next free entry number from the contract. Its
                        // currency is the primary currency's code, or an empty string if no
                        // primary currency was found for the date.
                        CoEntryVO ce = new CoEntryVO()
                        {
                            ContractId = _contract.Values.Id,
                            CostCenter = cc.CostCenter,
                            No = _contract.NewEntryNo,
                            Currency = _priCur != null ? _priCur.Code : ""
                        };
                        // The dirty state is cleared before the entry is added to the contract.
                        ce.ResetDirty();
                        _contract.addEntry(ce);
                    }

                    //javni sektor
                    entriesIn = DataEntries(_contract.Values.DisplayEntries).Cast<CoEntryVO>().ToList();

                }

                // Sorting by cost-center display name happens after the added rows are re-read, so
                // new and existing rows are interleaved alphabetically.
                entriesIn = entriesIn.OrderBy(p => p.CostCenter.DisplayName).ToList();
                grdData.DataSource = entriesIn;

                grdData.DataBind();

                // The grid configuration is applied after DataBind, once the bound columns exist.
                applyGridConfig();
            }
            catch (Exception ex)
            {
                // Any failure while building or binding the entries is shown to the user and not
                // rethrown, so the grid may keep its previous data source.
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// This method is for JavniSektor countries only. It adds secondary currency amounts to entry list, and returns it
        /// </summary>
        /// <param name="entriesIn"></param>
        /// <returns></returns>
        private System.Collections.ArrayList DataEntries(System.Collections.ArrayList entriesIn)
        {
            // With no secondary currency the same list is returned unchanged, holding plain
            // CoEntryVO items.
            if (_secCur == null)
                return entriesIn;

            System.Collections.ArrayList entriesOut = new System.Collections.ArrayList();
            foreach (CoEntryVO e in entriesIn)
            {
                // Each entry is wrapped in a CoEntry2VO built from it. Its amount and proposed
                // amount are converted from the entry's own currency to the secondary currency
                // using the rate for _date.
                var e2 = new CoEntry2VO(e);
                e2.AmountSec = CurrencyBO.getAmountInSecondaryCurrencyForDate(e.Amount, e.Currency, _date);
                e2.AmountProposedSec = CurrencyBO.getAmountInSecondaryCurrencyForDate(e.AmountProposed, e.Currency, _date);
                entriesOut.Add(e2);
            }
            return entriesOut;
        }
        #endregion
    }
}
