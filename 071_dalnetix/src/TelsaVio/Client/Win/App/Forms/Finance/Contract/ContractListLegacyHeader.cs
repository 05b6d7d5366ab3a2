/*
 * Builds the legacy contract search header: it reads the header's input controls into a
 * ContractSearchVO for the owning ContractListPage and writes saved searches back into those
 * controls. The constructor localizes texts, applies defaults (preselected owner, current-year
 * signature range, BUM list, contract states and types), and hides the number or BUM inputs
 * according to the module setting. It then hands FillSearch to the page as LegacySearch and wires
 * a user-filter toolbar. Saving a filter stores FillSearch output, and selecting a filter runs
 * LoadSearch, which clears every control before applying the saved values. Once ShowSupplier has
 * run, both name controls are disabled, and reset and load keep the supplier's name control as it
 * is.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.QueryBuilder;
using dalnetix.Client.Smart.Shared;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Forms.Controls;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    public partial class ContractListLegacyHeader : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Resolved by name through the service locator when the instance is created; its
        /// GetSetting drives the preselected owner, the signature-date default and the default
        /// state selection.
        /// </summary>
        private readonly IContractService _service = ServiceLocator.Locator.Get<IContractService>("ContractService");

        /// <summary>
        /// Key under which LegacyHeaderStyle loads resources for this header.
        /// </summary>
        private const string FormKey = "TelsaVio.Client.Win.App.Forms.Finance.Contract.ContractListFRM";
        private readonly ContractListPage _page;
        private readonly WpfUserFilterToolbar _userFilter;
        /// <summary>
        /// Set only by ShowSupplier and null before that; it decides which name control reset and
        /// load keep, and whether the signature year is prefilled.
        /// </summary>
        private IValueObject _supplier;

        public ContractListLegacyHeader(ContractListPage page)
        {
            _page = page;
            InitializeComponent();
            // When DesignMode is true, all session- and service-dependent setup below is skipped
            // and only the designer layout remains.
            if (DesignMode)
                return;
            AppBaseForm.localizeControl(this);
            // Each SharedStringsHelper.Text call passes the designer text as the fallback.
            this.lblBUM.Text = SharedStringsHelper.Text("lblBUM", this.lblBUM.Text);
            this.lblContrNo.Text = SharedStringsHelper.Text("lblContrNo", this.lblContrNo.Text);
            this.lblBaseContratCaption.Text = SharedStringsHelper.Text("lblBaseContratCaption", this.lblBaseContratCaption.Text);
            this.searchNameInstitutionCTRL.Type = NameTypeEnum.Institution;
            this.searchNamePersonInChargeCTRL.Type = NameTypeEnum.Person;
            this.cmdBasicReset.Text = SharedStringsHelper.Text("cmdReset", this.cmdBasicReset.Text);
            this.cmdRunSearch.Text = SharedStringsHelper.Text("cmdRunSearch", this.cmdRunSearch.Text);

            LegacyHeaderStyle.LoadResources(this, FormKey);
            InitializeSearchUser();
            InitializeSignatureDate();
            // The BUM items must exist before any LoadSearch, which matches a saved Bu against
            // them by Id.
            LoadBums();

            // Fills only selections that are still empty, so a non-empty selection loaded from
            // resources in InitializeComponent is kept.
            SelectDefaultStatesAndTypes();

            var setting = AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>();
            // One setting shows or hides all five contract-number controls together: both
            // separator labels and the three parts.
            label1.Visible = label2.Visible = txtContractNumber2.Visible = txtContractNumber1.Visible = txtContractNumber0.Visible = !setting.HideContractNumber;
            lblBUM.Visible = lstBum.Visible = !setting.HideBUM;

            // The page calls this delegate whenever it needs the current criteria.
            _page.LegacySearch = FillSearch;
            
            // Needs _page.Grid and its "tbColumnConfig" toolbar group to exist already when the
            // header is constructed.
            _userFilter = new WpfUserFilterToolbar(_page.Grid.Toolbars.Group("tbColumnConfig"), UserFilterToolbar.FilterType.UserFilterContract);
            _userFilter.OnFilterChangedMessageHandler += UserFilterOnFilterChangedMessageHandler;
            _userFilter.OnSaveRequestMessageHandler += UserFilter_SaveRequest;
        }

        /// <summary>
        /// Each SearchNameCTRL field holds a person value or an institution value: FirstName is the
        /// first name or institution name, LastStreet the last name or address line, TitleCity the
        /// title or city.
        /// </summary>
        public void ShowSupplier(IValueObject supplier)
        {
            _supplier = supplier;
            var person = supplier as PersonVO;
            if (person != null)
            {
                // ensureLoaded is called on a business object wrapping the same VO before its
                // fields are read.
                new PersonBO(person).ensureLoaded();
                searchNamePersonInChargeCTRL.FirstName = person.FirstName;
                searchNamePersonInChargeCTRL.LastStreet = person.LastName;
                searchNamePersonInChargeCTRL.TitleCity = person.TitleBefore;
            }
            else
            {
                var institution = supplier as InstitutionVO;
                if (institution != null)
                {
                    new InstitutionBO(institution).ensureLoaded();
                    searchNameInstitutionCTRL.FirstName = institution.DisplayName;
                    searchNameInstitutionCTRL.LastStreet = institution.Address.AddressLine1;
                    searchNameInstitutionCTRL.TitleCity = institution.Address.City;
                }
            }
            // Both name controls are disabled whatever the supplier's type; a supplier that is
            // neither type disables them without filling either.
            searchNameInstitutionCTRL.Enabled = false;
            searchNamePersonInChargeCTRL.Enabled = false;
            searchUserOwnerCTRL.Reset();
            searchSignatureDateCTRL.Reset();
            // Called after the reset, so with a supplier set the current-year range comes back
            // only when FilterSignatureDateByCurrentYearBySingleRefBE is on.
            InitializeSignatureDate();
        }

        /// <summary>
        /// Enter anywhere inside the header starts a search; returning true consumes the key so
        /// base processing does not act on it.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Enter)
            {
                _page.Search(false);
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        private void cmdRunSearch_Click(object sender, EventArgs e)
        {
            _page.Search(false);
        }

        private void InitializeSearchUser()
        {
            // The current user is preselected as owner only when the user lacks the
            // AllowPreselectingOfCurrentUserOnly role and the service setting does not turn
            // preselection off.
            if (!AppSession.Instance.IsUserInRole(SectionType.AdminModel, ActionType.AllowPreselectingOfCurrentUserOnly) && !_service.GetSetting().DoNotPreselectCurrentUserAsSearchUser)
            {
                searchUserOwnerCTRL.mapNotAdminUser(AppSession.Instance.DataOwnerUser.Values);
            }
        }

        /// <summary>
        /// Reached from the constructor, the date control's Load event and ShowSupplier. Example:
        /// with FilterSignatureDateByCurrentYear on and no supplier, the range is set to the
        /// current year; with a supplier, the range is set only if the single-ref setting is also
        /// on.
        /// </summary>
        private void InitializeSignatureDate()
        {
            var setting = _service.GetSetting();

            if (setting.FilterSignatureDateByCurrentYear)
            {
                if (_supplier == null || setting.FilterSignatureDateByCurrentYearBySingleRefBE)
                {
                    searchSignatureDateCTRL.SetCurrentYearFromTo();
                }
            }
        }

        private void searchSignatureDateCTRL_Load(object sender, EventArgs e)
        {
            InitializeSignatureDate();
        }

        private void SelectDefaultStatesAndTypes()
        {
            if (searchContractState.SelectedType == null || searchContractState.SelectedType.Count == 0)
            {
                // Keys whose default-selection flag is false; the query is lazy and is evaluated
                // again for each state tested below. Example: defaults {A: true, B: false} leave B
                // out.
                var disabled = _service.GetSetting().ContractTypesDefaultSelection.Where(q => !q.Value).Select(r => r.Key);
                // States the user has rights to, minus the disabled keys, ordered by SortNo.
                searchContractState.SelectedType = new ArrayList(AppSession.Instance.ContractStatesByRight.Where(s => !disabled.Contains(s.TypeKey)).OrderBy(s => s.SortNo).ToArray());
            }
            if (searchContractType.SelectedType == null || searchContractType.SelectedType.Count == 0)
            {
                searchContractType.SelectedType = new ArrayList(CoTypeInGroupBO.ListForUser(AppSession.Instance.DataOwnerUser.Values, false));
            }
        }

        private void LoadBums()
        {
            // Blank first item with a null DataValue, so choosing it makes FillSearch set Bu to
            // null.
            lstBum.Items.Add(new Infragistics.Win.ValueListItem { DataValue = null, DisplayText = " " });

            foreach (PersonVO bum in PersonBO.listBum())
            {
                // A person returned more than once is added only once, compared by Id against the
                // items already in the list.
                if (!lstBum.Items.Cast<Infragistics.Win.ValueListItem>().Any(i => i.DataValue is PersonVO p && p.Id == bum.Id))
                {
                    // Set on each added person before its PrintName becomes the display text.
                    bum.IsPrintNameOverriden = true;
                    lstBum.Items.Add(new Infragistics.Win.ValueListItem { DataValue = bum, DisplayText = bum.PrintName });
                }
            }
        }

        /// <summary>
        /// Unlike the constructor, this restores only the owner preselection; signature date,
        /// states and types stay as their Reset calls leave them.
        /// </summary>
        private void cmdBasicReset_Click(object sender, EventArgs e)
        {
            if (_supplier is PersonVO)
                searchNameInstitutionCTRL.Reset();
            else if (_supplier is InstitutionVO)
                searchNamePersonInChargeCTRL.Reset();
            else
            {
                searchNamePersonInChargeCTRL.Reset();
                searchNameInstitutionCTRL.Reset();
            }
            searchUserOwnerCTRL.Reset();
            searchSignatureDateCTRL.Reset();
            searchContractState.Reset();
            searchContractType.Reset();

            InitializeSearchUser();

            // Index -1 selects no item, not even the blank one, so FillSearch reads a null Bu
            // through the null-conditional.
            lstBum.SelectedIndex = -1;
            txtContractNumber2.Text = "";
            txtContractNumber1.Text = "";
            txtContractNumber0.Text = "";

            searchCF.Reset();
        }
        
        private ContractSearchVO FillSearch()
        {
            var search = new ContractSearchVO
            {
                PersonSearch_FirstName = searchNamePersonInChargeCTRL.FirstName,
                PersonSearch_LastName = searchNamePersonInChargeCTRL.LastStreet,
                PersonSearch_Title = searchNamePersonInChargeCTRL.TitleCity,
                InstitutionSearch_InstitutionName = searchNameInstitutionCTRL.FirstName,
                InstitutionSearch_AddressLine1 = searchNameInstitutionCTRL.LastStreet,
                InstitutionSearch_AddressCity = searchNameInstitutionCTRL.TitleCity,
            };

            search.Bu = lstBum.SelectedItem?.DataValue as PersonVO;

            // Selected representatives are deduplicated by Id and cloned, so [u1, u1, u2] yields
            // two clones; with none selected, AllowedUsers is passed as is, which may be null.
            search.Owners = searchUserOwnerCTRL.Representatives.Any() ? searchUserOwnerCTRL.Representatives.DistinctBy(r => r.Id).Select(x => x.Clone()).ToList() : searchUserOwnerCTRL.AllowedUsers;
            search.SelectedOrgUnits = searchUserOwnerCTRL.SelectedOrgUnits;
            search.SignedFrom = searchSignatureDateCTRL.From;
            search.SignedTo = searchSignatureDateCTRL.To;
            // Always the current data owner, independent of the owner criteria.
            search.UserId = AppSession.Instance.DataOwnerUser.Values.Id;

            search.AndFieldsCondition = true;
            // Multivalue custom fields compare against the LABEL column; every other type compares
            // against VALUE.
            search.CoFieldConditions = searchCF.Conditions.Select(p =>
                new ColumnCondition
                {
                    ColumnName = p.CFValue.COField.Type == "multivalue" ? "LABEL" : "VALUE",
                    CompareType = ColumnCondition.GetOperator(p.Relation),
                    DataType = p.CFValue.COField.Type,
                    ReferenceId = p.CFValue.COField.Id,
                    Value = p.Value
                }).ToList();

            // Parts are stored in screen order; the text boxes cap them at 4, 7 and 3 characters.
            search.ContractNum[0] = txtContractNumber0.Text;
            search.ContractNum[1] = txtContractNumber1.Text;
            search.ContractNum[2] = txtContractNumber2.Text;

            var states = searchContractState.SelectedType;
            // With nothing selected, this falls back to every state in the state machine's rights,
            // ordered by SortNo, dropping ids that CoStateTypeSL cannot resolve; unlike the
            // defaults, no key is excluded.
            search.States = states != null && states.Count > 0 ? states : new ArrayList(AppSession.Instance.StateMachine.StateRights.Keys.OrderBy(s => s.SortNo).Select(s => CoStateTypeSL.Instance.getItemById(s.Id)).Where(s => s != null).ToArray());

            var types = searchContractType.SelectedType;
            // With nothing selected, this falls back to the same type list used as the default.
            search.Types = types != null && types.Count > 0 ? types : new ArrayList(CoTypeInGroupBO.ListForUser(AppSession.Instance.DataOwnerUser.Values, false));
            return search;
        }

        private void UserFilterOnFilterChangedMessageHandler(object sender, EventArgs args)
        {
            // If the current filter is missing or is not a ContractUserFilter, null is passed and
            // the form is only cleared.
            LoadSearch((_userFilter.CurrentFilter as ContractUserFilter)?.ContractSearch);
        }

        private void LoadSearch(ContractSearchVO search)
        {
            if (_supplier is PersonVO)
                searchNameInstitutionCTRL.Reset();
            else if (_supplier is InstitutionVO)
                searchNamePersonInChargeCTRL.Reset();
            else
            {
                searchNamePersonInChargeCTRL.Reset();
                searchNameInstitutionCTRL.Reset();
            }

            txtContractNumber0.Text = "";
            txtContractNumber1.Text = "";
            txtContractNumber2.Text = "";

            lstBum.SelectedItem = null;

            searchUserOwnerCTRL.Reset();
            searchSignatureDateCTRL.Reset();
            searchContractState.Reset();
            searchContractType.Reset();

            searchCF.Reset();

            // A null search leaves the form cleared, not at its defaults.
            if (search == null)
                return;

            // Saved name criteria are applied only without a supplier; otherwise the supplier's
            // name values stay and the other name control stays cleared.
            if (_supplier == null)
            {
                searchNamePersonInChargeCTRL.FirstName = search.PersonSearch_FirstName;
                searchNamePersonInChargeCTRL.LastStreet = search.PersonSearch_LastName;
                searchNamePersonInChargeCTRL.TitleCity = search.PersonSearch_Title;

                searchNameInstitutionCTRL.FirstName = search.InstitutionSearch_InstitutionName;
                searchNameInstitutionCTRL.LastStreet = search.InstitutionSearch_AddressLine1;
                searchNameInstitutionCTRL.TitleCity = search.InstitutionSearch_AddressCity;
            }

            txtContractNumber0.Text = search.ContractNum[0];
            txtContractNumber1.Text = search.ContractNum[1];
            txtContractNumber2.Text = search.ContractNum[2];

            if (search.Bu != null)
            {
                // Matched by Id because the saved PersonVO is a separate object from the list
                // items; with no match, the selection stays empty.
                lstBum.SelectedItem = lstBum.Items.Cast<Infragistics.Win.ValueListItem>().FirstOrDefault(i => i.DataValue is PersonVO p && p.Id == search.Bu.Id);
            }

            // Restored as Representatives even when FillSearch stored the AllowedUsers fallback.
            searchUserOwnerCTRL.Representatives = search.Owners;
            searchUserOwnerCTRL.SelectedOrgUnits = search.SelectedOrgUnits;

            searchSignatureDateCTRL.From = search.SignedFrom;
            searchSignatureDateCTRL.To = search.SignedTo;

            searchContractState.SelectedType = search.States;
            searchContractType.SelectedType = search.Types;

            // Each custom field is looked up by Id in COFieldSL. A condition whose field no longer
            // exists is not restored.
            searchCF.Conditions = search.CoFieldConditions.Where(p => COFieldSL.Instance.List.Any(x => x.Id == p.ReferenceId)).Select(
                p => new CoFieldValueCondition(
                    ColumnCondition.GetOperator(p.CompareType),
                    p.Value,
                    COFieldSL.Instance.List.FirstOrDefault(x => (x.Id == p.ReferenceId)))).ToList();
        }

        private void UserFilter_SaveRequest(object sender, UserFilterToolbar.SaveRequestEventArgs e)
        {
            var filter = _userFilter;
            // An existing filter object is reused and updated in place; a new ContractUserFilter
            // is created only when none is current.
            filter.CurrentFilter ??= new ContractUserFilter();
            var contractUserFilter = (ContractUserFilter)_userFilter.CurrentFilter;
            // The saved criteria are a fresh FillSearch snapshot taken at save time.
            contractUserFilter.ContractSearch = FillSearch();
            contractUserFilter.IsDefault = e.IsDefault;
            contractUserFilter.Name = e.NewName;
        }
    }
}
