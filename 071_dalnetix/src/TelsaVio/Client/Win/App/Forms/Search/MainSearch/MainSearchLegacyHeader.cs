/*
 * Search-condition header for the main search page: it turns its tabbed controls into a
 * SearchUserFilter and back, and switches the whole layout between person and institution
 * searches. The page drives the data flow: its ReadingFilters event makes WriteToPage gather every
 * tab's Fill* result into _page.Filters, and FiltersApplied makes ReadFrom push a filter, or null
 * for a reset, into the controls through the Load* methods. Editing a condition raises a control
 * event that ends in MarkChanged, which updates a per-tab bit mask, colours that tab and resets
 * the saved-filter toolbar unless ReadFrom is loading. Switching kind saves the current type
 * selection, rebuilds the user-filter toolbar and re-lays out the basic tab, while search, reset,
 * target-group and owner actions are forwarded to ReactiveUI commands and properties on the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.App.Controls.Planning;
using TelsaVio.Client.Win.App.Forms.Controls;
using TelsaVio.Client.Win.App.Objects;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.SearchObjects;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabs;
using ReactiveUI;
using welvolor.dalnetix.Client.Win.App.Controls.Toolbars;
using welvolor.dalnetix.Client.Win.App.Forms.Controls;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Values.SearchObjects;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;

namespace TelsaVio.Client.Win.App.Forms.Search.MainSearch;

public class MainSearchLegacyHeader : UserControl
{
    /// <summary>
    /// Resource key handed to LegacyHeaderStyle.LoadResources in InitializeControls to load this
    /// header's styling resources.
    /// </summary>
    private const string FormKey = "TelsaVio.Client.Win.App.Forms.Search.MainSearchFRM";
    /// <summary>
    /// Page that owns the search state; IsPerson, the filters, the target groups and all commands
    /// are read from or sent to it.
    /// </summary>
    private readonly MainSearchPage _page;

    /// <summary>
    /// Saved-filter toolbar placed in the page grid's "tbColumnConfig" group; replaced by
    /// InitializeUserFilterToolbar whenever the person/institution kind changes.
    /// </summary>
    WpfUserFilterToolbar _userFilter;

    /// <summary>
    /// Set by ClearUserFilter just before the toolbar is reset to its default entry, so
    /// UserFilter_FilterChanged does not wipe the user's edits with ReadFrom(null); cleared at the
    /// end of that handler.
    /// </summary>
    bool _isClearingUserFilter;
    /// <summary>
    /// True while InitializeTargetGroups fills cmbTargetGroups, so the selection handler does not
    /// write partial choices back to the page.
    /// </summary>
    bool _targetGroupsLoading;

    /// <summary>
    /// Type selections remembered per kind so they can be put back into the shared searchTypeCTRL1
    /// after a switch or a reset; person types are kept only if present in the module-filtered
    /// person type list.
    /// </summary>
    ArrayList _selectedPersonTypes = new();
    ArrayList _selectedInstitutionTypes = new();

    /// <summary>
    /// True for the whole of ReadFrom; while set, ClearUserFilter ignores the change events that
    /// loading values into controls raises, so applying a saved filter does not deselect it again.
    /// </summary>
    bool _filterIsChanging;


    /// <summary>
    /// One bit mask per tab; each condition control owns one bit, and the tab is drawn crimson
    /// while its mask is non-zero.
    /// </summary>
    private ushort _panelBasic;
    private ushort _panelVisit;
    private ushort _panelProfile;
    private ushort _panelContactHours;
    private ushort _panelTarget;
    private ushort _panelMessage;

    /// <summary>
    /// Bit values used in the per-tab masks; several handlers pass the same numbers as literals
    /// instead of these names.
    /// </summary>
    const ushort PanelMessageInfo = 1;
    const ushort PanelMessageUnread = 2;
    const ushort PanelMessageRead = 4;
    const ushort PanelMessageWithButtons = 8;
    const ushort PanelMessageSearch = 16;
    const ushort PanelMessageUser = 64;

    /// <summary>
    /// Wires the header to the page. The order matters: controls are set up and localized before
    /// the toolbar, target groups and calendar are built, and the page events are hooked last so no
    /// filter is read or written half-initialized.
    /// </summary>
    public MainSearchLegacyHeader(MainSearchPage page)
    {
        _page = page;
        InitializeComponent();

        // In the designer no session or page services are available, so only the designer layout
        // is built.
        if (DesignMode)
        {
            return;
        }

        InitializeControls();
        InitializeUserFilterToolbar();
        InitializeTargetGroups();
        InitializeCalendar();
        // ReadingFilters asks the header to push its control values into the page's filters;
        // FiltersApplied sends a filter back, and null resets every control.
        _page.ReadingFilters += (_, _) => WriteToPage();
        _page.FiltersApplied += (_, filter) => ReadFrom(filter);
    }

    /// <summary>
    /// Both properties read the page each time, so they change as soon as rbTypes_CheckedChanged
    /// sets _page.IsPerson.
    /// </summary>
    private bool IsPerson => _page.IsPerson;

    private bool IsInstitution => !_page.IsPerson;

    /// <summary>
    /// Focuses the name/street/city/zip control of the current kind.
    /// </summary>
    public void SetInitialFocus()
    {
        var control = IsPerson ? searchBothNamesStreetCityZipCTRL1 : (Control)searchInstNameStreetCityZipCTRL1;
        // BeginInvoke queues the Focus call on the UI message loop, so it runs after the current
        // handler returns and the control can take focus.
        BeginInvoke(() => control.Focus());
    }

    /// <summary>
    /// Enter pressed anywhere inside the header runs the normal search; returning true marks the
    /// key as handled so the base class does not process it. Enter with a modifier such as Shift
    /// gives a different keyData and goes to the base class.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
        if (keyData == Keys.Enter)
        {
            Search();
            return true;
        }
        return base.ProcessDialogKey(keyData);
    }

    #region Design

    /// <summary>
    /// One-time setup: localizes captions, shows or hides tabs from session settings and roles,
    /// fills the org-unit combo, applies styling and restores the preferred types for the current
    /// kind.
    /// </summary>
    private void InitializeControls()
    {
        AppBaseForm.localizeControl(this);
        // SharedStringsHelper.Text takes a key and the designer text as fallback, so an
        // untranslated key keeps the designer caption.
        cmdBasicReset.Text = SharedStringsHelper.Text("cmdReset", cmdBasicReset.Text);
        cmdBasicRunSearch.Text = SharedStringsHelper.Text("cmdRunSearch", cmdBasicRunSearch.Text);

        // Tabs are addressed by their designer keys ("Basic Search", "Visit", ...); MarkChanged
        // and SetPanelHighlight use the same keys, so renaming a key breaks both.
        tabManager.Tabs["Basic Search"].Text = SharedStringsHelper.Text("panBasic", tabManager.Tabs["Basic Search"].Text);
        tabManager.Tabs["Visit"].Text = SharedStringsHelper.Text("panVisit", tabManager.Tabs["Visit"].Text);
        tabManager.Tabs["Profiles"].Text = SharedStringsHelper.Text("panProfile", tabManager.Tabs["Profiles"].Text);

        tabManager.Tabs["Contact Hours"].Text = SharedStringsHelper.Text("panContactHours",
            tabManager.Tabs["Contact Hours"].Text);
        // The Contact Hours tab is shown only when the system info flag allows it; the Messages
        // tab is controlled by the search module setting.
        tabManager.Tabs["Contact Hours"].Visible = AppSession.Instance.SystemInfo.Values.Show_ContactHours;

        tabManager.Tabs["Target"].Text = SharedStringsHelper.Text("panTarget", tabManager.Tabs["Target"].Text);

        tabManager.Tabs["Messages"].Visible = AppSession.Instance.GetModuleSetting<SearchModuleSetting>().ShowMessagesTab;
        tabManager.Tabs["Messages"].Text = SharedStringsHelper.Text("panMessages", tabManager.Tabs["Messages"].Text);

        // The Visit tab is visible only when IsUserInRole(Activity, View) returns false;
        // InitializeCalendar uses the same check to hide the calendar.
        tabManager.Tabs["Visit"].Visible = !AppSession.Instance.IsUserInRole(SectionType.Activity, ActionType.View);
        tabManager.TabLayoutStyle = TabLayoutStyle.SingleRowSizeToFit;
        tabManager.SelectedTab = tabManager.Tabs["Basic Search"];

        chkAddress.Text = SharedStringsHelper.Text("chkAddress", chkAddress.Text);
        chkChainProviderOnly.Text = SharedStringsHelper.Text("chkChainProviderOnly", chkChainProviderOnly.Text);
        chboxShowAreasRelations.Text = SharedStringsHelper.Text("chboxShowAreasRelations", chboxShowAreasRelations.Text);

        // The search configuration is requested with the first two characters of the application
        // culture, e.g. "en-GB" gives "en".
        var config = SearchConfigBO.GetMSConfig(SearchConfigVO.ConfigKey.Institution, ClientWinCFG.AppCulture[..2]);

        // Configured captions replace the ID labels; when a field key is missing the ?. and ??
        // keep the designer text.
        lblIdno1_0012.Text = config.getFieldByKey("INSTITUTION_IDNO1")?.Caption ?? lblIdno1_0012.Text;
        lblIdno2_0012.Text = config.getFieldByKey("INSTITUTION_IDNO2")?.Caption ?? lblIdno2_0012.Text;
        lblIdno1_0010.Text = config.getFieldByKey("PERSON_IDNO1")?.Caption ?? lblIdno1_0010.Text;
        chkIncludeInactiveAddresses.Visible =
            AppSession.Instance.GetModuleSetting<SearchModuleSetting>().ShowIncludeInactiveAddresses;

        // The kind switch is only offered when the page allows it; the radio buttons start in step
        // with the page's current kind.
        rbPerson.Visible = rbInstitution.Visible = _page.CanSwitchKind;
        rbPerson.Checked = IsPerson;
        rbInstitution.Checked = IsInstitution;

        LoadOrgUnits();
        // LoadResources runs before SetSameImages, which copies the basic panel's background and
        // picture to the other tabs.
        LegacyHeaderStyle.LoadResources(this, FormKey);
        SetSameImages();

        // Preferred types from the session are split by runtime type into the person and
        // institution caches; with no preferred types both caches stay empty.
        if (AppSession.Instance.OrgUnitPreferredTypes != null)
        {
            SetSelectedPersonTypes(AppSession.Instance.OrgUnitPreferredTypes.Where(t => t is PersonTypeVO));
            _selectedInstitutionTypes = new ArrayList(AppSession.Instance.OrgUnitPreferredTypes
                .Where(t => t is InstitutionTypeVO).ToArray());
        }

        // ChangeDesignForType sets searchTypeCTRL1.Type for the current kind before the cached
        // selection of that kind is assigned to it.
        ChangeLayoutForType(false);
        ChangeDesignForType();
        searchTypeCTRL1.SelectedTypes = IsPerson ? _selectedPersonTypes : _selectedInstitutionTypes;
        ShowOrHideVisitNote();
    }

    /// <summary>
    /// Note conditions on the Visit and Profiles tabs are enabled and shown only when the user may
    /// view notes for the current kind, so this is re-run after each kind switch.
    /// </summary>
    private void ShowOrHideVisitNote()
    {
        bool showNotesInCard =
            AppSession.Instance.IsUserInRole(IsPerson ? SectionType.Person : SectionType.Institution,
                ActionType.ViewNotes);

        searchVisitNoteCTRL.Enabled = searchVisitNoteCTRL.Visible = showNotesInCard;
        searchProfileNoteCTRL.Enabled = searchProfileNoteCTRL.Visible = showNotesInCard;
    }

    /// <summary>
    /// Keeps only the person types whose TypeKey is in LocalPersonTypeSLFilteredByModuleSettings;
    /// the key list is rebuilt for each candidate, and an empty input gives an empty cache.
    /// </summary>
    private void SetSelectedPersonTypes(IEnumerable<TypeVO> personTypes)
    {
        _selectedPersonTypes = new ArrayList(personTypes
            .Where(pt => LocalPersonTypeSLFilteredByModuleSettings.List.Select(p => p.TypeKey).Contains(pt.TypeKey))
            .ToArray());
    }

    /// <summary>
    /// Gives every tab the same background and banner picture as the basic tab.
    /// </summary>
    private void SetSameImages()
    {
        panContactHours.BackgroundImage = panBasic.BackgroundImage;
        panProfile.BackgroundImage = panBasic.BackgroundImage;
        panVisit.BackgroundImage = panBasic.BackgroundImage;
        panTarget.BackgroundImage = panBasic.BackgroundImage;

        ultraPictureBox1.Image = picBoxBasic.Image;
        ultraPictureBox2.Image = picBoxBasic.Image;
        ultraPictureBox3.Image = picBoxBasic.Image;
        ultraPictureBox4.Image = picBoxBasic.Image;
        ultraPictureBox5.Image = picBoxBasic.Image;
    }

    /// <summary>
    /// Each combo item carries the OrgUnitVO with its display name. Search objects save only the
    /// combo's SelectedIndex, so restoring a saved filter picks whatever unit now sits at that
    /// position in OrgUnitSL.Instance.Lines.
    /// </summary>
    private void LoadOrgUnits()
    {
        cmbOrgUnits.Items.Clear();
        foreach (OrgUnitVO ou in OrgUnitSL.Instance.Lines)
        {
            cmbOrgUnits.Items.Add(new ValueListItem(ou, ou.DisplayName));
        }

        cmbOrgUnits.DisplayMember = "DisplayName";
        cmbOrgUnits.ValueMember = "Id";
    }

    #endregion

    #region Manage filter

    /// <summary>
    /// Builds a complete filter from all tabs and loads it into the page's filter holder; the base
    /// search is a person or institution search depending on the current kind.
    /// </summary>
    private void WriteToPage()
    {
        var filter = new SearchUserFilter()
        {
            BaseUserSearch =  IsPerson ? FillPersonSearch() : FillInstitutionSearch(),
            ProfileSearch =  FillProfileSearch(),
            VisitSearch =  FillVisitSearch(),
            TargetSearch =  FillTargetSearch(),
            MessageSearch =  FillMessageSearch(),
        };

        _page.Filters.Load(filter);
    }

    /// <summary>
    /// Pushes a filter into the controls. Each Load* method resets its tab first, so a null part
    /// leaves that tab empty; the flag is cleared in finally so an exception while loading cannot
    /// leave change tracking switched off.
    /// </summary>
    private void ReadFrom(SearchUserFilter? filter)
    {
        _filterIsChanging = true;
        try
        {
            LoadSearch(filter?.BaseUserSearch);
            LoadProfileSearch(filter?.ProfileSearch);
            LoadVisitSearch(filter?.VisitSearch);
            LoadTargetSearch(filter?.TargetSearch);
            LoadMessageSearch(filter?.MessageSearch);
            // A null filter is a full reset: the basic-tab checkboxes are cleared and the type
            // control gets back the cached preferred types of the current kind.
            if (filter == null)
            {
                chboxShowAreasRelations.Checked = false;
                chkAddress.Checked = false;
                chkChainProviderOnly.Checked = false;
                searchTypeCTRL1.SelectedTypes = IsPerson ? _selectedPersonTypes : _selectedInstitutionTypes;
            }
        }
        finally
        {
            _filterIsChanging = false;
        }
    }

    /// <summary>
    /// Called from MarkChanged on every condition edit: the conditions no longer match the saved
    /// filter, so the toolbar is reset to its default entry. Skipped while ReadFrom loads values or
    /// before the toolbar exists.
    /// </summary>
    private void ClearUserFilter()
    {
        if (_filterIsChanging || _userFilter == null)
        {
            return;
        }

        _isClearingUserFilter = true;
        _userFilter.SetSelectedDefault();
    }

    #endregion

    /// <summary>
    /// Execute on a ReactiveUI command returns an observable that runs the command when subscribed,
    /// so the empty Subscribe is what starts the search.
    /// </summary>
    private void Search(bool searchTopClients = false)
    {
        (searchTopClients ? _page.SearchTopClientsCommand : _page.SearchCommand).Execute().Subscribe();
    }

    private void cmdBasicRunSearch_Click(object? sender, EventArgs e)
    {
        Search();
    }

    private void cmdBasicSearchTopClients_Click(object? sender, EventArgs e)
    {
        Search(true);
    }

    /// <summary>
    /// Reset goes through the page's command; the controls are cleared when the page later sends a
    /// filter back through FiltersApplied.
    /// </summary>
    private void onReset(object? sender, EventArgs e)
    {
        _page.ResetCommand.Execute().Subscribe();
    }

    /// <summary>
    /// Creates the toolbar for the current kind. An existing toolbar is first unhooked and removed,
    /// so the old one can no longer drive this header and only one toolbar sits in the grid's
    /// group.
    /// </summary>
    private void InitializeUserFilterToolbar()
    {
        if (_userFilter != null)
        {
            _userFilter.OnFilterChangedMessageHandler -= UserFilter_FilterChanged;
            _userFilter.OnSaveRequestMessageHandler -= UserFilter_SaveRequest;

            _userFilter.Remove();
        }

        _userFilter = new WpfUserFilterToolbar(_page.Grid.Toolbars.Group("tbColumnConfig"),
            IsPerson
                ? UserFilterToolbar.FilterType.UserFilterPerson
                : UserFilterToolbar.FilterType.UserFilterInstitution);
        _userFilter.OnFilterChangedMessageHandler += UserFilter_FilterChanged;
        _userFilter.OnSaveRequestMessageHandler += UserFilter_SaveRequest;
    }

    /// <summary>
    /// A saved SearchUserFilter chosen in the toolbar is handed to the page. Any other choice
    /// resets all conditions, except when the change comes from ClearUserFilter; the clearing flag
    /// is consumed here in every case.
    /// </summary>
    private void UserFilter_FilterChanged(object? sender, EventArgs e)
    {
        if (_userFilter.CurrentFilter is SearchUserFilter filter)
        {
            _page.ApplySavedFilter(filter);
        }
        else if (!_isClearingUserFilter)
        {
            ReadFrom(null);
        }

        _isClearingUserFilter = false;
    }

    /// <summary>
    /// Fills the toolbar's filter object before it is stored. WriteToPage must run first so
    /// _page.Filters holds the current control values, then Fill copies them plus the page-built
    /// visit and target searches into the filter, and finally the name and default flag from the
    /// save dialog are set.
    /// </summary>
    private void UserFilter_SaveRequest(object? sender, UserFilterToolbar.SaveRequestEventArgs e)
    {
        _userFilter.CurrentFilter ??= new SearchUserFilter();

        var filter = (SearchUserFilter)_userFilter.CurrentFilter;
        WriteToPage();
        _page.Filters.Fill(filter, _page.BuildVisitSearch(), _page.BuildTargetSearch());
        filter.IsDefault = e.IsDefault;
        filter.Name = e.NewName;
    }

    /// <summary>
    /// The combo and the top-clients button appear only when the page has target groups; the owners
    /// button follows CanChooseOwners.
    /// </summary>
    private void InitializeTargetGroups()
    {
        cmbTargetGroups.Visible = cmdBasicSearchTopClients.Visible = _page.HasTargetGroups;
        btnChooseTGOwners.Visible = _page.CanChooseOwners;

        _targetGroupsLoading = true;

        cmbTargetGroups.Items.Clear();
        foreach (var group in _page.TargetGroups)
        {
            cmbTargetGroups.Items.Add(new ValueListItem(group, group.Name));
        }

        // IndexOf returns -1 when the page's selected group is not in the list, which leaves the
        // combo with no selection.
        cmbTargetGroups.SelectedIndex = _page.TargetGroups.ToList().IndexOf(_page.SelectedTargetGroup);
        _targetGroupsLoading = false;

        // WhenAnyValue emits the current value at once and then every change, so the combo follows
        // selections made by the page; the index comparison avoids setting an unchanged index
        // again.
        _page.WhenAnyValue(p => p.SelectedTargetGroup).Subscribe(group =>
        {
            var index = _page.TargetGroups.ToList().IndexOf(group);
            if (cmbTargetGroups.SelectedIndex != index)
            {

                cmbTargetGroups.SelectedIndex = index;
            }
        });

        // The button caption adds the count when known, e.g. a count of 42 shows "Target group
        // (42)" with the default text, and only the caption when the count is null.
        _page.WhenAnyValue(p => p.TopClientsCount).Subscribe(
            count =>
                cmdBasicSearchTopClients.Text = count is not null
                                                    ? $"{SharedStringsHelper.Text("cmdTopClients", "Target group")} ({count})"
                                                    : SharedStringsHelper.Text("cmdTopClients", "Target group"));

        _page.WhenAnyValue(p => p.OwnersText).Subscribe(owners => { toolTip1.SetToolTip(btnChooseTGOwners, owners); });
    }

    /// <summary>
    /// Wired to the combo's SelectionChanged. Ignored while the combo is being filled and when the
    /// selected item is missing or carries no TargetGroupOption; otherwise the page gets the group
    /// and top-clients search becomes available.
    /// </summary>
    private void cmbTargetGroups_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_targetGroupsLoading || cmbTargetGroups.SelectedItem?.DataValue is not TargetGroupOption group)
        {
            return;
        }

        _page.SelectedTargetGroup = group;
        cmdBasicSearchTopClients.Enabled = true;
    }

    private void btnChooseTGOwners_Click(object? sender, EventArgs e)
    {
        _page.ChooseOwnersCommand.Execute().Subscribe();
    }

    /// <summary>
    /// When IsUserInRole(Activity, View) is true the calendar is hidden, disabled and never bound
    /// to a schedule; otherwise it shows the session's current schedule.
    /// </summary>
    private void InitializeCalendar()
    {
        if (AppSession.Instance.IsUserInRole(SectionType.Activity, ActionType.View))
        {
            schMonthViewMain.Visible = schMonthViewMain.Enabled = false;
            return;
        }

        // Double-click on calendar form appointment -> Go to the planning tab to see details
        schMonthViewMain.RegisterDoubleClickEvent((_, _) =>
        {
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PlannerFRM);
        });
        // The cast requires the session's current schedule to be a ScheduleGUIO; refreshData then
        // loads its appointments into the month view.
        schMonthViewMain.Schedule = (ScheduleGUIO)AppSession.Instance.CurrentSchedule;
        schMonthViewMain.refreshData();
    }

    /// <summary>
    /// Reads the basic and contact-hours tabs into an institution search.
    /// </summary>
    private InstitutionSearchVO FillInstitutionSearch()
    {
        var institutionSearch = new InstitutionSearchWinClientVO()
        {
            InstitutionName = searchInstNameStreetCityZipCTRL1.InstitutionName,
            AddressLine1 = searchInstNameStreetCityZipCTRL1.Street,
            City = searchInstNameStreetCityZipCTRL1.City,
            Zip = searchInstNameStreetCityZipCTRL1.Zip.Trim().Replace(" ", ""),
            Districts = searchLocationCTRL1.AreAllDistrictsSelected
                ? new List<GeoUnitVO>()
                : searchLocationCTRL1.SelectedDistricts.ToList(),
            InstitutionTypes = searchTypeCTRL1.SelectedTypes.Cast<InstitutionTypeVO>().ToList(),
            ContactHours = searchContactHoursCTRL1.SelectedContactHours.ToList(),
            ShowOrgUnit = chboxShowAreasRelations.Checked,
            OrgUnitIndex = cmbOrgUnits.SelectedIndex,
            ShowChainProviderOnly = chkChainProviderOnly.Checked,
            ICO = txtICOSearch.Text,
            DistributorInstitutionCode = txtDistInstCodeSearch.Text,
            IdNo1_0012 = txtIdno1_0012.Text,
            IdNo2_0012 = txtIdno2_0012.Text,
            IncludeInactiveAdresses = chkIncludeInactiveAddresses.Checked
        };
        return institutionSearch;
    }

    /// <summary>
    /// Person counterpart of FillInstitutionSearch; the shared ICO box is stored as RC_ICO, and
    /// districts are always stored as the full selection.
    /// </summary>
    private PersonSearchWinClientVO FillPersonSearch()
    {
        var personSearch = new PersonSearchWinClientVO()
        {
            FirstName = searchBothNamesStreetCityZipCTRL1.FirstName,
            LastName = searchBothNamesStreetCityZipCTRL1.LastName,
            AddressLine1 = searchBothNamesStreetCityZipCTRL1.Street,
            Districts = searchLocationCTRL1.SelectedDistricts.ToList(),
            PersonTypes = searchTypeCTRL1.SelectedTypes.Cast<PersonTypeVO>().ToList(),
            SearchAlsoSpec2 = searchSpecializationCTRL1.Specialization2,
            SearchAlsoSpec3 = searchSpecializationCTRL1.Specialization3,
            Specializations = searchSpecializationCTRL1.SelectedSpecialization.ToList(),
            ShowOrgUnit = chboxShowAreasRelations.Checked,
            OrgUnitIndex = cmbOrgUnits.SelectedIndex,
            ShowAllAddresses = chkAddress.Checked,
            IdNo1_0010 = txtIdno1_0010.Text,
            IdNo1_0012 = txtIdno1_0012.Text,
            IdNo2_0012 = txtIdno2_0012.Text,
            IncludeInactiveAdresses = chkIncludeInactiveAddresses.Checked,
            ContactHours = searchContactHoursCTRL1.SelectedContactHours.ToList(),
            City = searchBothNamesStreetCityZipCTRL1.City,
            Zip = searchBothNamesStreetCityZipCTRL1.Zip.Trim().Replace(" ", ""),
            RC_ICO = txtICOSearch.Text
        };
        return personSearch;
    }

    /// <summary>
    /// Clears the basic and contact-hours inputs of both kinds, including the hidden name control.
    /// </summary>
    private void ResetSearch()
    {
        searchBothNamesStreetCityZipCTRL1.Reset();
        searchSpecializationCTRL1.Reset();
        searchLocationCTRL1.Reset();
        searchTypeCTRL1.Reset();
        searchContactHoursCTRL1.Reset();
        searchInstNameStreetCityZipCTRL1.Reset();

        txtICOSearch.Text = "";
        txtDistInstCodeSearch.Text = "";
        txtIdno1_0010.Text = "";
        txtIdno1_0012.Text = "";
        txtIdno2_0012.Text = "";
        chkIncludeInactiveAddresses.Checked = false;
    }

    /// <summary>
    /// Every tab's loader resets before applying values, so fields missing from the saved filter do
    /// not keep earlier input; null stops after the reset.
    /// </summary>
    private void LoadSearch(BaseUserSearchVO? uso)
    {
        ResetSearch();
        if (uso == null)
        {
            return;
        }

        // Districts and contact hours are common to both kinds and are loaded before the
        // kind-specific fields.
        searchLocationCTRL1.SelectedDistricts = uso.Districts.ToList();
        searchContactHoursCTRL1.SelectedContactHours = uso.ContactHours.ToList();

        if (uso is PersonSearchWinClientVO pso)
        {
            LoadPersonSearch(pso);
        }

        if (uso is InstitutionSearchVO iso)
        {
            LoadInstitutionSearch(iso);
        }
    }

    private void LoadInstitutionSearch(InstitutionSearchVO iso)
    {
        searchInstNameStreetCityZipCTRL1.InstitutionName = iso.InstitutionName;
        searchInstNameStreetCityZipCTRL1.Street = iso.AddressLine1;
        searchInstNameStreetCityZipCTRL1.City = iso.City;
        searchInstNameStreetCityZipCTRL1.Zip = iso.Zip;
        // A new ArrayList is given to the type control, so edits there do not change the saved
        // filter's list.
        searchTypeCTRL1.SelectedTypes = new ArrayList(iso.InstitutionTypes);
        txtICOSearch.Text = iso.ICO;
        txtDistInstCodeSearch.Text = iso.DistributorInstitutionCode;
        chboxShowAreasRelations.Checked = iso.ShowOrgUnit;
        // Restores by position in cmbOrgUnits; -1 leaves no unit selected.
        cmbOrgUnits.SelectedIndex = iso.OrgUnitIndex;
        chkChainProviderOnly.Checked = iso.ShowChainProviderOnly;
        txtIdno1_0012.Text = iso.IdNo1_0012;
        txtIdno2_0012.Text = iso.IdNo2_0012;
        chkIncludeInactiveAddresses.Checked = iso.IncludeInactiveAdresses;
    }

    private void LoadPersonSearch(PersonSearchWinClientVO pso)
    {
        searchBothNamesStreetCityZipCTRL1.FirstName = pso.FirstName;
        searchBothNamesStreetCityZipCTRL1.LastName = pso.LastName;
        searchBothNamesStreetCityZipCTRL1.Street = pso.AddressLine1;
        searchSpecializationCTRL1.Specialization2 = pso.SearchAlsoSpec2;
        searchSpecializationCTRL1.Specialization3 = pso.SearchAlsoSpec3;
        searchSpecializationCTRL1.SelectedSpecialization = pso.Specializations.ToList();
        searchTypeCTRL1.SelectedTypes = new ArrayList(pso.PersonTypes);
        chboxShowAreasRelations.Checked = pso.ShowOrgUnit;
        cmbOrgUnits.SelectedIndex = pso.OrgUnitIndex;
        chkAddress.Checked = pso.ShowAllAddresses;
        searchBothNamesStreetCityZipCTRL1.City = pso.City;
        searchBothNamesStreetCityZipCTRL1.Zip = pso.Zip;

        txtICOSearch.Text = pso.RC_ICO;
        txtIdno1_0010.Text = pso.IdNo1_0010;
        txtIdno1_0012.Text = pso.IdNo1_0012;
        txtIdno2_0012.Text = pso.IdNo2_0012;

        chkIncludeInactiveAddresses.Checked = pso.IncludeInactiveAdresses;
    }

    /// <summary>
    /// Reads the Visit tab; UseDateTimeCondition is always set, and a null org-unit selection
    /// becomes an empty list through the collection expression.
    /// </summary>
    private VisitSearchVO FillVisitSearch()
    {
        return new VisitSearchVO()
        {
            Note = searchVisitNoteCTRL.NoteText,
            VisitedBy = searchUserCTRL1.Representatives.ToList(),
            VisitedByOrgUnits = searchUserCTRL1.SelectedOrgUnits ?? [],
            SearchLastVisitName = searchUserCTRL1.ShowChecked,
            From = searchDateCTRL1.From,
            To = searchDateCTRL1.To,
            SearchLastVisitDate = searchDateCTRL1.ShowChecked,
            SearchFrequencyCount = searchFrequencyExCTRL1.ShowChecked,
            SearchNotVisited = searchFrequencyExCTRL1.SearchNotVisited,
            FreqConditionText = searchFrequencyExCTRL1.FrequencyCondition,
            UseDateTimeCondition = true,
            FilterRedDaysFromLastVisit = searchLastVisitLevelctrl1.FilterRed,
            FilterBlueDaysFromLastVisit = searchLastVisitLevelctrl1.FilterBlue,
            FilterGreenDaysFromLastVisit = searchLastVisitLevelctrl1.FilterGreen,
            FilterByProfileFromAdvancedLastVisit = searchLastVisitLevelctrl1.FilterByProfile,
            FilterByProfileIdFromAdvancedLastVisit = searchLastVisitLevelctrl1.FilterByProfileId,
            FilterByProfileValuesFromAdvancedLastVisit = searchLastVisitLevelctrl1.FilteredProfileValues,
            ActivityTypes = lstActivityType.SelectedValueMembers.Cast<ActivityTypeVO>().ToList()
        };
    }

    /// <summary>
    /// Restores the Visit tab after resetting all its controls.
    /// </summary>
    private void LoadVisitSearch(VisitSearchVO? visits)
    {
        searchDateCTRL1.Reset();
        searchUserCTRL1.Reset();
        searchFrequencyExCTRL1.Reset();
        searchVisitNoteCTRL.Reset();
        lstActivityType.Reset();
        searchLastVisitLevelctrl1.Reset();

        if (visits == null)
        {
            return;
        }

        // DateTime.MinValue.Date and DateTime.MaxValue.Date mean an open end of the range, so
        // those values are not written into the date control.
        if (visits.From != DateTime.MinValue.Date)
        {
            searchDateCTRL1.From = visits.From;
        }

        if (visits.To != DateTime.MaxValue.Date)
        {
            searchDateCTRL1.To = visits.To;
        }

        searchUserCTRL1.Representatives = visits.VisitedBy.ToList();
        // Org units are cloned so changes made in the control do not alter the filter object that
        // was loaded.
        searchUserCTRL1.SelectedOrgUnits = visits.VisitedByOrgUnits?.Select(x => x.Clone()).ToList();
        searchUserCTRL1.ShowChecked = visits.SearchLastVisitName;
        searchFrequencyExCTRL1.ShowChecked = visits.SearchFrequencyCount;
        searchFrequencyExCTRL1.SearchNotVisited = visits.SearchNotVisited;
        searchFrequencyExCTRL1.FrequencyCondition = visits.FreqConditionText;
        // Only a true value is written; a false value leaves the checkbox as Reset left it.
        if (visits.SearchLastVisitDate)
        {
            searchDateCTRL1.ShowChecked = visits.SearchLastVisitDate;
        }

        searchVisitNoteCTRL.NoteText = visits.Note;

        searchLastVisitLevelctrl1.FilterRed = visits.FilterRedDaysFromLastVisit;
        searchLastVisitLevelctrl1.FilterBlue = visits.FilterBlueDaysFromLastVisit;
        searchLastVisitLevelctrl1.FilterGreen = visits.FilterGreenDaysFromLastVisit;
        searchLastVisitLevelctrl1.FilterByProfile = visits.FilterByProfileFromAdvancedLastVisit;
        searchLastVisitLevelctrl1.FilteredProfileValues = visits.FilterByProfileValuesFromAdvancedLastVisit;

        // Saved activity types are matched against the types valid for the current kind, using
        // ActivityTypeVO's Equals; saved types not in that list are dropped.
        lstActivityType.SelectedValueMembers = VisitActivityTypes().Where(visits.ActivityTypes.Contains).ToList();
        lstActivityType.RefreshData();
    }

    /// <summary>
    /// Activity types offered on the Visit tab: those that can have a contact report and whose
    /// detail control is the visit control of the current kind.
    /// </summary>
    private List<ActivityTypeVO> VisitActivityTypes()
    {
        return ActivityTypeSL.Instance.List.Where(x =>
                x.CanHaveContactReport && x.ActivityDetailControl == (IsInstitution ? ActivityTypeVO.ActivityDetailControlType.InstitutionVisit : ActivityTypeVO.ActivityDetailControlType.PersonVisit))
            .ToList();
    }

    private ProfileSearchVO FillProfileSearch()
    {
        return new ProfileSearchVO()
        {
            ItemValueRelationVOs = searchProfileCTRL1.SelectedProfile.ToList(),
            ProfilesConditionsApplyTogether = searchProfileCTRL1.ConditionAnd,
            Note = searchProfileNoteCTRL.NoteText
        };
    }

    private void LoadProfileSearch(ProfileSearchVO? profiles)
    {
        searchProfileCTRL1.Reset();
        searchProfileNoteCTRL.Reset();

        if (profiles == null)
        {
            return;
        }

        searchProfileCTRL1.SelectedProfile = profiles.ItemValueRelationVOs.ToList();
        searchProfileCTRL1.ConditionAnd = profiles.ProfilesConditionsApplyTogether;
        searchProfileNoteCTRL.NoteText = profiles.Note;
    }

    /// <summary>
    /// The business-unit selection is copied into a new list so the filter does not share the
    /// control's list.
    /// </summary>
    private TargetSearchVO FillTargetSearch()
    {
        return new TargetSearchVO()
        {
            OnlyTargeted = chkShowOnlyTargeted.Checked,
            ShowAlsoInactive = chkShowAlsoInactive.Checked,
            TargetedBU = new List<OrgUnitVO>(searchBuCTRL1.SelectedBUlist),
        };
    }

    private void LoadTargetSearch(TargetSearchVO? target)
    {
        searchBuCTRL1.Reset();
        chkShowOnlyTargeted.Checked = false;
        chkShowAlsoInactive.Checked = false;

        if (target == null)
        {
            return;
        }

        // Units are cloned for the same reason as the visit org units.
        searchBuCTRL1.SelectedBUlist = target.TargetedBU.Select(x => x.Clone()).ToList();
        chkShowOnlyTargeted.Checked = target.OnlyTargeted;
        chkShowAlsoInactive.Checked = target.ShowAlsoInactive;
    }

    /// <summary>
    /// Message dates at the DateTime.MinValue.Date or DateTime.MaxValue.Date ends are stored as
    /// null, meaning no bound.
    /// </summary>
    private MessageSearchVO FillMessageSearch()
    {
        return new MessageSearchVO()
        {
            FilterByMessages = chkFilterByMessages.Checked,
            UnreadMessages = chkUnreadMessages.Checked,
            InfoMessages = chkInfoMessages.Checked,
            ReadMessages = chkReadMessages.Checked,
            WithButtonsMessages = chkWithButtonsMessages.Checked,
            SearchMessages = searchMessageCTRL.SelectedMessages,
            MessageDateFrom = searchMessageDateCTRL.From != DateTime.MinValue.Date ? searchMessageDateCTRL.From : null,
            MessageDateTo = searchMessageDateCTRL.To != DateTime.MaxValue.Date ? searchMessageDateCTRL.To : null,
            MessageResultUsers = searchMessageUserCTRL.Representatives,
        };
    }

    private void LoadMessageSearch(MessageSearchVO? messages)
    {
        ResetMessages();
        if (messages == null)
        {
            return;
        }

        chkFilterByMessages.Checked = messages.FilterByMessages;
        chkUnreadMessages.Checked = messages.UnreadMessages;
        chkInfoMessages.Checked = messages.InfoMessages;
        chkReadMessages.Checked = messages.ReadMessages;
        chkWithButtonsMessages.Checked = messages.WithButtonsMessages;
        searchMessageCTRL.SelectedMessages = messages.SearchMessages;
        // The reverse mapping: a null start becomes DateTime.MinValue, which already has no time
        // part and so equals MinValue.Date, and a null end becomes MaxValue.Date; both round-trip
        // to null in FillMessageSearch.
        searchMessageDateCTRL.From = messages.MessageDateFrom ?? DateTime.MinValue;
        searchMessageDateCTRL.To = messages.MessageDateTo ?? DateTime.MaxValue.Date;
        searchMessageUserCTRL.Representatives = messages.MessageResultUsers;
    }

    private void ResetMessages()
    {
        chkFilterByMessages.Checked = false;
        chkInfoMessages.Checked = false;
        chkUnreadMessages.Checked = false;
        chkReadMessages.Checked = false;
        chkWithButtonsMessages.Checked = false;
        searchMessageCTRL.Reset();
        searchMessageDateCTRL.Reset();
        searchMessageUserCTRL.Reset();
    }

    #region Type change ( Person/Institution )

    /// <summary>
    /// Both radio buttons raise CheckedChanged on a switch, one unchecking and one checking. Only
    /// the newly checked button whose kind differs from the page's current kind goes on, so the
    /// switch runs once.
    /// </summary>
    private void rbTypes_CheckedChanged(object? sender, EventArgs e)
    {
        var rb = (RadioButton?)sender;

        bool btnIsPersonButton = rb == rbPerson;

        if (rb is not { Checked: true } || btnIsPersonButton == IsPerson)
        {
            return;
        }

        SuspendLayout();
        // searchTypeCTRL1.Type still holds the old kind here, so its selection is saved into that
        // kind's cache before the design change replaces it.
        if (searchTypeCTRL1.Type == TypeTypeEnum.Institution)
        {
            _selectedInstitutionTypes = (ArrayList)searchTypeCTRL1.SelectedTypes.Clone();
        }
        else
        {
            SetSelectedPersonTypes(searchTypeCTRL1.SelectedTypes.Cast<TypeVO>().ToList());
        }

        // The page's kind changes first; IsPerson and IsInstitution read it, so the toolbar,
        // layout and design calls that follow all use the new kind.
        _page.IsPerson = btnIsPersonButton;
        InitializeUserFilterToolbar();
        ChangeLayoutForType(true);
        ChangeDesignForType();

        // Names, types and profiles do not carry over between kinds; city and zip are copied from
        // the old kind's control to the new one.
        searchBothNamesStreetCityZipCTRL1.FirstName = "";
        searchBothNamesStreetCityZipCTRL1.LastName = "";
        searchTypeCTRL1.Reset();
        searchProfileCTRL1.Reset();

        if (IsPerson)
        {
            searchBothNamesStreetCityZipCTRL1.City = searchInstNameStreetCityZipCTRL1.City;
            searchBothNamesStreetCityZipCTRL1.Zip = searchInstNameStreetCityZipCTRL1.Zip;
            searchTypeCTRL1.SelectedTypes = _selectedPersonTypes;
        }
        else
        {
            searchInstNameStreetCityZipCTRL1.City = searchBothNamesStreetCityZipCTRL1.City;
            searchInstNameStreetCityZipCTRL1.Zip = searchBothNamesStreetCityZipCTRL1.Zip;
            searchTypeCTRL1.SelectedTypes = _selectedInstitutionTypes;
        }

        ShowOrHideVisitNote();
        ResumeLayout();
    }

    /// <summary>
    /// Shows the controls of the current kind and moves the institution name control to the person
    /// control's position, so both use the same slot. The activity type list is rebound to the new
    /// kind's types and its selection cleared.
    /// </summary>
    private void ChangeLayoutForType(bool forceReverse)
    {
        var isPerson = IsPerson;
        if (IsInstitution)
        {
            searchInstNameStreetCityZipCTRL1.Location = searchBothNamesStreetCityZipCTRL1.Location;
        }

        chkAddress.Visible = isPerson;
        chkChainProviderOnly.Visible = IsInstitution;
        searchSpecializationCTRL1.Visible = isPerson && AppSession.Instance.GetModuleSetting<SearchModuleSetting>().ShowSpecializations;
        lblIdno1_0010.Visible = txtIdno1_0010.Visible = AppSession.Instance.GetModuleSetting<SearchModuleSetting>().ShowIDNO1_0010;
        searchBothNamesStreetCityZipCTRL1.Visible = IsPerson;
        searchInstNameStreetCityZipCTRL1.Visible = IsInstitution;

        lstActivityType.DisplayMember = "TypeName";
        lstActivityType.DataSource = VisitActivityTypes();
        lstActivityType.Reset();
    }

    /// <summary>
    /// Sets kind-specific control types, banner text and the positions of the ICO, code and ID
    /// fields, and shows each field per the search module settings.
    /// </summary>
    private void ChangeDesignForType()
    {
        SearchModuleSetting sms = AppSession.Instance.GetModuleSetting<SearchModuleSetting>();

        string displayName;

        if (IsPerson)
        {
            displayName = SharedStringsHelper.Text("lblBannerSearchPers", lblBannerSearchInst.Text);
            searchTypeCTRL1.Type = TypeTypeEnum.Person;
            searchProfileNoteCTRL.Type = NoteTypeEnum.PersProfile;
            searchProfileCTRL1.OwnerType = new PersonVO();

            // Positions chain from searchTypeCTRL1 with the designer sizes: the label goes to
            // (331+4, 126+76+8) = (335, 210), the box to (335+120+7, 210-5) = (462, 205), and its
            // width becomes 593-462-4 = 127 so it ends 4 pixels left of the type control's right
            // edge.
            lblICOSearch.Location = LocationBelow(searchTypeCTRL1, 4, 8);
            txtICOSearch.Location = LocationRight(lblICOSearch, 7, -5);
            txtICOSearch.Width = WidthAlignedRightWith(txtICOSearch, searchTypeCTRL1, -4);
            lblICOSearch.Text = SharedStringsHelper.Text("lblICOSearch_Pers", lblICOSearch.Text);
            lblICOSearch.Visible = txtICOSearch.Visible = sms.ShowRCICO;

            lblDistInstCodeSearch.Visible = txtDistInstCodeSearch.Visible = false;

            lblIdno1_0010.Location = LocationBelow(searchBothNamesStreetCityZipCTRL1, 7, -5);
            txtIdno1_0010.Location = LocationRight(lblIdno1_0010, -16, -4);
            txtIdno1_0010.Width = WidthAlignedRightWith(txtIdno1_0010, searchBothNamesStreetCityZipCTRL1, -5);
            lblIdno1_0010.Visible = txtIdno1_0010.Visible = sms.ShowIDNO1_0010;

            lblIdno1_0012.Location = LocationBelow(lblICOSearch, 0, 1);
            txtIdno1_0012.Location = LocationRight(lblIdno1_0012, 7, -4);
            txtIdno1_0012.Width = WidthAlignedRightWith(txtIdno1_0012, searchTypeCTRL1, -4);
            lblIdno1_0012.Visible = txtIdno1_0012.Visible = sms.ShowIDNO1_0012;

            lblIdno2_0012.Location = LocationBelow(lblIdno1_0012, 0, 3);
            txtIdno2_0012.Location = LocationRight(lblIdno2_0012, 7, -4);
            txtIdno2_0012.Width = WidthAlignedRightWith(txtIdno2_0012, searchTypeCTRL1, -4);
            lblIdno2_0012.Visible = txtIdno2_0012.Visible = sms.ShowIDNO2_0012;

            chkIncludeInactiveAddresses.Location = LocationBelow(chkAddress, 0, 4);
            searchLastVisitLevelctrl1.SearchFilter = SearchLastVisitLevelCTRL.SearchFilterOption.PERSON;
            searchMessageCTRL.Type = "person";
        }
        else
        {
            displayName = SharedStringsHelper.Text("lblBannerSearchInst", lblBannerSearchInst.Text);
            searchTypeCTRL1.Type = TypeTypeEnum.Institution;
            searchProfileNoteCTRL.Type = NoteTypeEnum.InstProfile;
            searchProfileCTRL1.OwnerType = new InstitutionVO();

            lblICOSearch.Location = LocationBelow(searchTypeCTRL1, 4, 10);
            txtICOSearch.Location = LocationRight(lblICOSearch, 7, -4);
            txtICOSearch.Width = WidthAlignedRightWith(txtICOSearch, searchTypeCTRL1, -4);
            lblICOSearch.Text = SharedStringsHelper.Text("lblICOSearch", lblICOSearch.Text);
            lblICOSearch.Visible = txtICOSearch.Visible = true;

            lblDistInstCodeSearch.Location = LocationBelow(lblICOSearch, 0, 2);
            txtDistInstCodeSearch.Location = LocationRight(lblDistInstCodeSearch, 7, -4);
            txtDistInstCodeSearch.Width = WidthAlignedRightWith(txtDistInstCodeSearch, searchTypeCTRL1, -4);
            lblDistInstCodeSearch.Visible = txtDistInstCodeSearch.Visible = sms.ShowDistributorInstitutionCode;

            lblIdno1_0012.Location = LocationBelow(searchInstNameStreetCityZipCTRL1, 7, 5);
            txtIdno1_0012.Location = LocationRight(lblIdno1_0012, 7, -4);
            txtIdno1_0012.Width = WidthAlignedRightWith(txtIdno1_0012, searchInstNameStreetCityZipCTRL1, -5);
            lblIdno1_0012.Visible = txtIdno1_0012.Visible = sms.ShowIDNO1_0012;

            lblIdno2_0012.Location = LocationBelow(lblIdno1_0012, 0, 3);
            txtIdno2_0012.Location = LocationRight(lblIdno2_0012, 7, -4);
            txtIdno2_0012.Width = WidthAlignedRightWith(txtIdno2_0012, searchInstNameStreetCityZipCTRL1, -5);
            lblIdno2_0012.Visible = txtIdno2_0012.Visible = sms.ShowIDNO2_0012;

            lblIdno1_0010.Visible = txtIdno1_0010.Visible = false;
            chkIncludeInactiveAddresses.Location = LocationBelow(chkChainProviderOnly, 0, 4);
            searchLastVisitLevelctrl1.SearchFilter = SearchLastVisitLevelCTRL.SearchFilterOption.INSTITUTION;
            searchMessageCTRL.Type = "institution";
        }

        // The Messages tab is re-shown from the module setting only while the tab is enabled.
        if (tabManager.Tabs["Messages"].Enabled)
        {
            tabManager.Tabs["Messages"].Visible = sms.ShowMessagesTab;
        }

        lblBannerSearchInst.Text = displayName;
        lblBannerSearchInst2.Text = displayName;
        lblBannerSearchInst3.Text = displayName;
        lblBannerSearchInst4.Text = displayName;
        lblBannerSearchInst5.Text = displayName;
        lblBannerSearchInst6.Text = displayName;
    }

    /// <summary>
    /// Point just below a control: its location shifted by xOffset and by its height plus yOffset,
    /// e.g. a 76-high control at (331, 126) with offsets 4 and 8 gives (335, 210).
    /// </summary>
    private static System.Drawing.Point LocationBelow(Control control, int xOffset = 0, int yOffset = 0)
    {
        return control.Location + new System.Drawing.Size(xOffset, control.Height + yOffset);
    }

    /// <summary>
    /// Point to the right of a control: its location shifted by its width plus xOffset and by
    /// yOffset.
    /// </summary>
    private static System.Drawing.Point LocationRight(Control control, int xOffset = 0, int yOffset = 0)
    {
        return control.Location + new System.Drawing.Size(control.Width + xOffset, yOffset);
    }

    /// <summary>
    /// Width that makes thisControl end xOffset pixels from the right edge of control; a negative
    /// result is possible when thisControl starts past that edge.
    /// </summary>
    private static int WidthAlignedRightWith(Control thisControl, Control control, int xOffset = 0)
    {
        return control.Bounds.Right - thisControl.Location.X + xOffset;
    }

    #endregion

    #region DirtyMarks

    /// <summary>
    /// The field is passed by ref so the tab's mask itself is updated. An empty condition clears
    /// its bit and a filled one sets it, e.g. mask 0 with bit 4 filled gives 4, and clearing it
    /// later gives 4 &amp; ~4 = 0. Every change also resets the saved-filter toolbar.
    /// </summary>
    private void MarkChanged(ref ushort panel, ushort bit, string tab, bool isEmpty)
    {
        panel = isEmpty ? (ushort)(panel & ~bit) : (ushort)(panel | bit);
        SetPanelHighlight(tab, panel);
        ClearUserFilter();
    }

    private void SetPanelHighlight(string tab, ushort indicator)
    {
        // A mask of 0 gives the normal blue tab text; any set bit gives crimson, marking a tab
        // with active conditions.
        tabManager.Tabs[tab].Appearance.ForeColor = indicator == 0 ? Color.FromArgb(110, 152, 188) : Color.Crimson;
    }

    /// <summary>
    /// Casts to SearchEventArgs, so it may only be used with events whose args are of that type;
    /// any other EventArgs throws InvalidCastException.
    /// </summary>
    private static bool IsEmpty(EventArgs e) => ((SearchEventArgs)e).IsEmpty;

    private void searchNameCTRL1_NameSet(object? sender, EventArgs e) =>
        MarkChanged(ref _panelBasic, PanelMessageInfo, "Basic Search", IsEmpty(e));

    private void searchLocationCTRL1_LocationSet(object? sender, EventArgs e) =>
        MarkChanged(ref _panelBasic, 2, "Basic Search", IsEmpty(e));

    private void searchTypeCTRL1_TypeSet(object? sender, EventArgs e) =>
        MarkChanged(ref _panelBasic, 4, "Basic Search", IsEmpty(e));

    private void searchSpecializationCTRL1_SpecializationSet(object? sender, EventArgs e) =>
        MarkChanged(ref _panelBasic, 8, "Basic Search", IsEmpty(e));

    private void txtICOSearch_ValueChanged(object? sender, EventArgs e) =>
        MarkChanged(ref _panelBasic, PanelMessageUser, "Basic Search", string.IsNullOrEmpty(txtICOSearch.Text));

    private void txtDistInstCodeSearch_ValueChanged(object? sender, EventArgs e) =>
        MarkChanged(ref _panelBasic, 128, "Basic Search", string.IsNullOrEmpty(txtDistInstCodeSearch.Text));

    /// <summary>
    /// Shared by the three ID boxes: the tooltip shows the full text, which may be wider than the
    /// box.
    /// </summary>
    private void TextBox_ValueChanged(object? sender, EventArgs e)
    {
        var control = (Control)sender!;
        toolTip1.SetToolTip(control, control.Text);
        MarkChanged(ref _panelBasic, 128, "Basic Search", string.IsNullOrEmpty(control.Text));
    }

    private void Control_Enter(object? sender, EventArgs e)
    {
        toolTip1.SetToolTip((Control)sender!, ((Control)sender!).Text);
    }

    private void searchDateCTRL1_DateSet(object sender, EventArgs e) =>
        MarkChanged(ref _panelVisit, 1, "Visit", IsEmpty(e));

    /// <summary>
    /// Choosing representatives also calls SetDefaultConditional on the visit date control before
    /// the Visit tab is marked.
    /// </summary>
    private void searchUserCTRL1_UserSet(object? sender, EventArgs e)
    {
        if (!IsEmpty(e))
        {
            searchDateCTRL1.SetDefaultConditional();
        }

        MarkChanged(ref _panelVisit, 2, "Visit", IsEmpty(e));
    }

    private void searchFrequencyExCTRL1_FrequencySet(object? sender, EventArgs e) =>
        MarkChanged(ref _panelVisit, 4, "Visit", IsEmpty(e));

    private void searchVisitNoteCTRL_NoteSet(object? sender, EventArgs e)
    {
        if (!IsEmpty(e))
        {
            searchDateCTRL1.SetDefaultConditional();
        }

        MarkChanged(ref _panelVisit, 8, "Visit", IsEmpty(e));
    }

    private void searchProfileCTRL1_ProfileSet(object sender, EventArgs e) => MarkChanged(ref _panelProfile, 1, "Profiles", IsEmpty(e));

    private void searchProfileNoteCTRL_NoteSet(object? sender, EventArgs e) => MarkChanged(ref _panelProfile, 2, "Profiles", IsEmpty(e));

    private void searchContactHoursCTRL1_HoursSet(object? sender, SearchEventArgs e) => MarkChanged(ref _panelContactHours, 1, "Contact Hours", e.IsEmpty);

    private void searchBuCTRL1_BuSet(object sender, SearchEventArgs e) => MarkChanged(ref _panelTarget, 1, "Target", e.IsEmpty);

    private void chkShowOnlyTargeted_CheckedChanged(object? sender, EventArgs e) =>
        MarkChanged(ref _panelTarget, 2, "Target", !chkShowOnlyTargeted.Checked && !chkShowAlsoInactive.Checked);

    /// <summary>
    /// Besides marking the Target tab, the current conditions are pushed to the page before it
    /// recounts the top clients, so the count uses the new inactive setting.
    /// </summary>
    private void chkShowAlsoInactive_CheckedChanged(object? sender, EventArgs e)
    {
        MarkChanged(ref _panelTarget, 2, "Target", !chkShowOnlyTargeted.Checked && !chkShowAlsoInactive.Checked);
        WriteToPage();
        _page.RefreshTopClientsCount();
    }

    private void searchMessageCTRL1_MessageSet(object? sender, EventArgs e) =>
        MarkChanged(ref _panelMessage, 16, "Messages", IsEmpty(e));

    private void searchDateCTRL2_DateSet(object? sender, EventArgs e) =>
        MarkChanged(ref _panelMessage, 16, "Messages", IsEmpty(e));

    private void searchMessageUserCTRL_UserSet(object? sender, EventArgs e) =>
        MarkChanged(ref _panelMessage, 64, "Messages", IsEmpty(e));

    private void chkUnreadMessages_CheckedChanged(object? sender, EventArgs e) =>
        MarkChanged(ref _panelMessage, 2, "Messages", !chkUnreadMessages.Checked);

    private void chkReadMessages_CheckedChanged(object? sender, EventArgs e) =>
        MarkChanged(ref _panelMessage, 4, "Messages", !chkReadMessages.Checked);

    private void chkInfoMessages_CheckedChanged(object? sender, EventArgs e) =>
        MarkChanged(ref _panelMessage, 1, "Messages", !chkInfoMessages.Checked);

    private void chkWithButtonsMessages_CheckedChanged(object? sender, EventArgs e) =>
         MarkChanged(ref _panelMessage, 8, "Messages", !chkWithButtonsMessages.Checked);

    private void chkFilterByMessages_CheckedChanged(object? sender, EventArgs e)
    {
    }

    /// <summary>
    /// The org-unit combo is only usable while the checkbox is checked. Checking selects the first
    /// unit, and unchecking clears both index and item; with an empty combo only the enabled state
    /// changes.
    /// </summary>
    private void chboxShowAreasRelations_CheckedChanged(object? sender, EventArgs e)
    {
        cmbOrgUnits.Enabled = chboxShowAreasRelations.Checked;

        if (cmbOrgUnits.Items.Count == 0)
        {
            return;
        }

        if (chboxShowAreasRelations.Checked)
        {
            cmbOrgUnits.SelectedIndex = 0;
        }
        else
        {
            cmbOrgUnits.SelectedIndex = -1;
            cmbOrgUnits.SelectedItem = null;
        }
    }

    #endregion

    #region Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // Disposes the designer component container, which holds the tooltip and the panels
        // created with it.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainSearchLegacyHeader));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab10 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab11 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab12 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab13 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab14 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab15 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panBasic = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.searchInstNameStreetCityZipCTRL1 = new TelsaVio.Client.Win.App.Forms.Controls.SearchInstNameStreetCityZipCTRL();
            this.txtIdno2_0012 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtIdno1_0012 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtIdno1_0010 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblIdno2_0012 = new Infragistics.Win.Misc.UltraLabel();
            this.lblIdno1_0012 = new Infragistics.Win.Misc.UltraLabel();
            this.lblIdno1_0010 = new Infragistics.Win.Misc.UltraLabel();
            this.chkIncludeInactiveAddresses = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblBannerSearchInst = new Infragistics.Win.Misc.UltraLabel();
            this.searchTypeCTRL1 = new TelsaVio.Client.Win.App.Forms.Controls.SearchTypeCTRL();
            this.searchLocationCTRL1 = new TelsaVio.Client.Win.App.Forms.Controls.SearchLocationCTRL();
            this.searchMessageCTRL = new TelsaVio.Client.Win.App.Forms.Controls.SearchMessageCTRL();
            this.searchSpecializationCTRL1 = new TelsaVio.Client.Win.App.Forms.Controls.SearchSpecializationCTRL();
            this.cmbOrgUnits = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.rbInstitution = new System.Windows.Forms.RadioButton();
            this.rbPerson = new System.Windows.Forms.RadioButton();
            this.searchBothNamesStreetCityZipCTRL1 = new TelsaVio.Client.Win.App.Forms.Controls.SearchBothNamesStreetCityZipCTRL();
            this.chboxShowAreasRelations = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkAddress = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkChainProviderOnly = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.picBoxBasic = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.lblICOSearch = new Infragistics.Win.Misc.UltraLabel();
            this.txtICOSearch = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDistInstCodeSearch = new Infragistics.Win.Misc.UltraLabel();
            this.txtDistInstCodeSearch = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panVisit = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.lblBannerSearchInst2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.searchDateCTRL1 = new TelsaVio.Client.Win.App.Forms.Controls.SearchDateCTRL();
            this.searchMessageDateCTRL = new TelsaVio.Client.Win.App.Forms.Controls.SearchDateCTRL();
            this.searchFrequencyExCTRL1 = new TelsaVio.Client.Win.App.Forms.Controls.SearchFrequencyExCTRL();
            this.searchUserCTRL1 = new TelsaVio.Client.Win.App.Forms.Controls.SearchUserCTRL();
            this.searchMessageUserCTRL = new TelsaVio.Client.Win.App.Forms.Controls.SearchUserCTRL();
            this.searchVisitNoteCTRL = new TelsaVio.Client.Win.App.Forms.Controls.SearchNoteCTRL();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panProfile = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.lblBannerSearchInst3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraPictureBox2 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.searchProfileCTRL1 = new TelsaVio.Client.Win.App.Forms.Controls.SearchProfileCTRL();
            this.searchProfileNoteCTRL = new TelsaVio.Client.Win.App.Forms.Controls.SearchNoteCTRL();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panContactHours = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.lblBannerSearchInst4 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraPictureBox3 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.searchContactHoursCTRL1 = new TelsaVio.Client.Win.App.Forms.Controls.SearchContactHoursCTRL();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panTarget = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.panMessages = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.searchBuCTRL1 = new welvolor.dalnetix.Client.Win.App.Forms.Controls.SearchBuCTRL();
            this.lblBannerSearchInst5 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraPictureBox4 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.lblBannerSearchInst6 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraPictureBox5 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.chkShowOnlyTargeted = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkShowAlsoInactive = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkFilterByMessages = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkUnreadMessages = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkReadMessages = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkInfoMessages = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkWithButtonsMessages = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmdBasicSearchTopClients = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.schMonthViewMain = new TelsaVio.Client.Win.App.Controls.Planning.ScheduleMonthViewWithTodayCTRL();
            this.cmdBasicReset = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.cmdBasicRunSearch = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.cmbTargetGroups = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.panHeader = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.panRightTop = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.btnChooseTGOwners = new Infragistics.Win.Misc.UltraButton();
            this.panTabLine = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.tabManager = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.searchLastVisitLevelctrl1 = new welvolor.dalnetix.Client.Win.App.Forms.Controls.SearchLastVisitLevelCTRL();
            this.lstActivityType = new welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL();
            this.grpActivityType = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraTabPageControl1.SuspendLayout();
            this.panBasic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtIdno2_0012)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIdno1_0012)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIdno1_0010)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIncludeInactiveAddresses)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOrgUnits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chboxShowAreasRelations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChainProviderOnly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtICOSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDistInstCodeSearch)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            this.panVisit.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            this.panProfile.SuspendLayout();
            this.ultraTabPageControl4.SuspendLayout();
            this.panContactHours.SuspendLayout();
            this.ultraTabPageControl6.SuspendLayout();
            this.panTarget.SuspendLayout();
            this.ultraTabPageControl7.SuspendLayout();
            this.panMessages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowOnlyTargeted)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowAlsoInactive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTargetGroups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFilterByMessages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUnreadMessages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReadMessages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInfoMessages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWithButtonsMessages)).BeginInit();
            this.panHeader.SuspendLayout();
            this.panRightTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabManager)).BeginInit();
            this.tabManager.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.panBasic);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 26);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(947, 287);
            // 
            // panBasic
            // 
            this.panBasic.AutoScroll = true;
            this.panBasic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panBasic.Controls.Add(this.searchInstNameStreetCityZipCTRL1);
            this.panBasic.Controls.Add(this.txtIdno2_0012);
            this.panBasic.Controls.Add(this.txtIdno1_0012);
            this.panBasic.Controls.Add(this.txtIdno1_0010);
            this.panBasic.Controls.Add(this.lblIdno2_0012);
            this.panBasic.Controls.Add(this.lblIdno1_0012);
            this.panBasic.Controls.Add(this.lblIdno1_0010);
            this.panBasic.Controls.Add(this.chkIncludeInactiveAddresses);
            this.panBasic.Controls.Add(this.lblBannerSearchInst);
            this.panBasic.Controls.Add(this.searchTypeCTRL1);
            this.panBasic.Controls.Add(this.searchLocationCTRL1);
            this.panBasic.Controls.Add(this.searchSpecializationCTRL1);
            this.panBasic.Controls.Add(this.cmbOrgUnits);
            this.panBasic.Controls.Add(this.rbInstitution);
            this.panBasic.Controls.Add(this.rbPerson);
            this.panBasic.Controls.Add(this.searchBothNamesStreetCityZipCTRL1);
            this.panBasic.Controls.Add(this.chboxShowAreasRelations);
            this.panBasic.Controls.Add(this.chkAddress);
            this.panBasic.Controls.Add(this.chkChainProviderOnly);
            this.panBasic.Controls.Add(this.picBoxBasic);
            this.panBasic.Controls.Add(this.lblICOSearch);
            this.panBasic.Controls.Add(this.txtICOSearch);
            this.panBasic.Controls.Add(this.lblDistInstCodeSearch);
            this.panBasic.Controls.Add(this.txtDistInstCodeSearch);
            this.panBasic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBasic.Location = new System.Drawing.Point(0, 0);
            this.panBasic.Name = "panBasic";
            this.panBasic.Size = new System.Drawing.Size(947, 287);
            this.panBasic.TabIndex = 0;
            // 
            // picBoxBasic
            // 
            this.picBoxBasic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.picBoxBasic.BorderShadowColor = System.Drawing.Color.Empty;
            this.picBoxBasic.BorderShadowColor = System.Drawing.Color.Empty;
            this.picBoxBasic.Location = new System.Drawing.Point(21, 18);
            this.picBoxBasic.Name = "picBoxBasic";
            this.picBoxBasic.Size = new System.Drawing.Size(60, 60);
            this.picBoxBasic.TabIndex = 30;
            // 
            // searchInstNameStreetCityZipCTRL1
            // 
            this.searchInstNameStreetCityZipCTRL1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.searchInstNameStreetCityZipCTRL1.City = "";
            this.searchInstNameStreetCityZipCTRL1.IGStyleSetName = "";
            this.searchInstNameStreetCityZipCTRL1.InstitutionName = "";
            this.searchInstNameStreetCityZipCTRL1.Location = new System.Drawing.Point(405, 53);
            this.searchInstNameStreetCityZipCTRL1.Name = "searchInstNameStreetCityZipCTRL1";
            this.searchInstNameStreetCityZipCTRL1.Size = new System.Drawing.Size(291, 111);
            this.searchInstNameStreetCityZipCTRL1.Street = "";
            this.searchInstNameStreetCityZipCTRL1.TabIndex = 80;
            this.searchInstNameStreetCityZipCTRL1.Zip = "";
            // 
            // txtIdno2_0012
            // 
            this.txtIdno2_0012.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txtIdno2_0012.Location = new System.Drawing.Point(465, 206);
            this.txtIdno2_0012.Name = "txtIdno2_0012";
            this.txtIdno2_0012.Size = new System.Drawing.Size(66, 26);
            this.txtIdno2_0012.TabIndex = 79;
            this.txtIdno2_0012.ValueChanged += new System.EventHandler(this.TextBox_ValueChanged);
            this.txtIdno2_0012.Enter += new System.EventHandler(this.Control_Enter);
            // 
            // txtIdno1_0012
            // 
            this.txtIdno1_0012.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txtIdno1_0012.Location = new System.Drawing.Point(303, 208);
            this.txtIdno1_0012.Name = "txtIdno1_0012";
            this.txtIdno1_0012.Size = new System.Drawing.Size(49, 26);
            this.txtIdno1_0012.TabIndex = 78;
            this.txtIdno1_0012.ValueChanged += new System.EventHandler(this.TextBox_ValueChanged);
            this.txtIdno1_0012.Enter += new System.EventHandler(this.Control_Enter);
            // 
            // txtIdno1_0010
            // 
            this.txtIdno1_0010.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txtIdno1_0010.Location = new System.Drawing.Point(122, 258);
            this.txtIdno1_0010.Name = "txtIdno1_0010";
            this.txtIdno1_0010.Size = new System.Drawing.Size(81, 26);
            this.txtIdno1_0010.TabIndex = 77;
            this.txtIdno1_0010.ValueChanged += new System.EventHandler(this.TextBox_ValueChanged);
            this.txtIdno1_0010.Enter += new System.EventHandler(this.Control_Enter);
            // 
            // lblIdno2_0012
            // 
            this.lblIdno2_0012.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblIdno2_0012.AutoSize = false;
            this.lblIdno2_0012.Location = new System.Drawing.Point(358, 208);
            this.lblIdno2_0012.Name = "lblIdno2_0012";
            this.lblIdno2_0012.Size = new System.Drawing.Size(120, 22);
            this.lblIdno2_0012.TabIndex = 76;
            this.lblIdno2_0012.Text = "Ext ID 2 (Inst.)";
            // 
            // lblIdno1_0012
            // 
            this.lblIdno1_0012.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblIdno1_0012.AutoSize = false;
            this.lblIdno1_0012.Location = new System.Drawing.Point(204, 208);
            this.lblIdno1_0012.Name = "lblIdno1_0012";
            this.lblIdno1_0012.Size = new System.Drawing.Size(120, 22);
            this.lblIdno1_0012.TabIndex = 75;
            this.lblIdno1_0012.Text = "Ext ID 1 (Inst.)";
            // 
            // lblIdno1_0010
            // 
            this.lblIdno1_0010.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblIdno1_0010.AutoSize = false;
            this.lblIdno1_0010.Location = new System.Drawing.Point(25, 264);
            this.lblIdno1_0010.Name = "lblIdno1_0010";
            this.lblIdno1_0010.Size = new System.Drawing.Size(120, 22);
            this.lblIdno1_0010.TabIndex = 74;
            this.lblIdno1_0010.Text = "Ext ID 1 (Pers.)";
            // 
            // chkIncludeInactiveAddresses
            // 
            this.chkIncludeInactiveAddresses.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chkIncludeInactiveAddresses.Location = new System.Drawing.Point(629, 224);
            this.chkIncludeInactiveAddresses.Name = "chkIncludeInactiveAddresses";
            this.chkIncludeInactiveAddresses.Size = new System.Drawing.Size(250, 20);
            this.chkIncludeInactiveAddresses.TabIndex = 73;
            this.chkIncludeInactiveAddresses.Text = "Include inactive addresses";
            // 
            // lblBannerSearchInst
            // 
            appearance28.FontData.Name = "Arial";
            appearance28.FontData.SizeInPoints = 14F;
            this.lblBannerSearchInst.Appearance = appearance28;
            this.lblBannerSearchInst.Location = new System.Drawing.Point(84, 35);
            this.lblBannerSearchInst.Name = "lblBannerSearchInst";
            this.lblBannerSearchInst.Size = new System.Drawing.Size(200, 43);
            this.lblBannerSearchInst.TabIndex = 28;
            this.lblBannerSearchInst.Text = "Search Institution";
            // 
            // searchTypeCTRL1
            // 
            this.searchTypeCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.searchTypeCTRL1.IGStyleSetName = "";
            this.searchTypeCTRL1.Location = new System.Drawing.Point(331, 126);
            this.searchTypeCTRL1.Name = "searchTypeCTRL1";
            this.searchTypeCTRL1.SelectedTypes = ((System.Collections.ArrayList)(resources.GetObject("searchTypeCTRL1.SelectedTypes")));
            this.searchTypeCTRL1.Size = new System.Drawing.Size(262, 76);
            this.searchTypeCTRL1.TabIndex = 15;
            this.searchTypeCTRL1.Type = TelsaVio.Client.Win.App.Forms.Controls.TypeTypeEnum.Institution;
            this.searchTypeCTRL1.TypeSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchTypeCTRL.TypeSetDlg(this.searchTypeCTRL1_TypeSet);
            // 
            // searchLocationCTRL1
            // 
            this.searchLocationCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.searchLocationCTRL1.IGStyleSetName = "";
            this.searchLocationCTRL1.Location = new System.Drawing.Point(332, 16);
            this.searchLocationCTRL1.Name = "searchLocationCTRL1";
            this.searchLocationCTRL1.SelectedDistricts = null;
            this.searchLocationCTRL1.Size = new System.Drawing.Size(261, 107);
            this.searchLocationCTRL1.TabIndex = 14;
            this.searchLocationCTRL1.LocationSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchLocationCTRL.LocationSetDlg(this.searchLocationCTRL1_LocationSet);
            // 
            // searchSpecializationCTRL1
            // 
            this.searchSpecializationCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.searchSpecializationCTRL1.IGStyleSetName = "";
            this.searchSpecializationCTRL1.Location = new System.Drawing.Point(629, 16);
            this.searchSpecializationCTRL1.Name = "searchSpecializationCTRL1";
            this.searchSpecializationCTRL1.SelectedSpecialization = new System.Collections.Generic.List<TelsaVio.Core.Values.SpecializationVO>();
            this.searchSpecializationCTRL1.Size = new System.Drawing.Size(288, 107);
            this.searchSpecializationCTRL1.Specialization2 = true;
            this.searchSpecializationCTRL1.Specialization2Visible = true;
            this.searchSpecializationCTRL1.Specialization3 = true;
            this.searchSpecializationCTRL1.Specialization3Visible = true;
            this.searchSpecializationCTRL1.TabIndex = 16;
            this.searchSpecializationCTRL1.SpecializationSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchSpecializationCTRL.SpecializationSetDlg(this.searchSpecializationCTRL1_SpecializationSet);
            // 
            // cmbOrgUnits
            // 
            this.cmbOrgUnits.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cmbOrgUnits.Enabled = false;
            this.cmbOrgUnits.Location = new System.Drawing.Point(632, 157);
            this.cmbOrgUnits.Name = "cmbOrgUnits";
            this.cmbOrgUnits.Size = new System.Drawing.Size(281, 26);
            this.cmbOrgUnits.TabIndex = 18;
            // 
            // rbInstitution
            // 
            this.rbInstitution.AutoSize = true;
            this.rbInstitution.BackColor = System.Drawing.Color.Transparent;
            this.rbInstitution.ForeColor = System.Drawing.Color.White;
            this.rbInstitution.Location = new System.Drawing.Point(211, 115);
            this.rbInstitution.Name = "rbInstitution";
            this.rbInstitution.Size = new System.Drawing.Size(102, 21);
            this.rbInstitution.TabIndex = 33;
            this.rbInstitution.Text = "Institution";
            this.rbInstitution.UseVisualStyleBackColor = false;
            this.rbInstitution.CheckedChanged += new System.EventHandler(this.rbTypes_CheckedChanged);
            // 
            // rbPerson
            // 
            this.rbPerson.AutoSize = true;
            this.rbPerson.BackColor = System.Drawing.Color.Transparent;
            this.rbPerson.Checked = true;
            this.rbPerson.ForeColor = System.Drawing.Color.White;
            this.rbPerson.Location = new System.Drawing.Point(96, 145);
            this.rbPerson.Name = "rbPerson";
            this.rbPerson.Size = new System.Drawing.Size(77, 21);
            this.rbPerson.TabIndex = 32;
            this.rbPerson.TabStop = true;
            this.rbPerson.Text = "Person";
            this.rbPerson.UseVisualStyleBackColor = false;
            this.rbPerson.CheckedChanged += new System.EventHandler(this.rbTypes_CheckedChanged);
            // 
            // searchBothNamesStreetCityZipCTRL1
            // 
            this.searchBothNamesStreetCityZipCTRL1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.searchBothNamesStreetCityZipCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.searchBothNamesStreetCityZipCTRL1.City = "";
            this.searchBothNamesStreetCityZipCTRL1.FirstName = "";
            this.searchBothNamesStreetCityZipCTRL1.IGStyleSetName = "";
            this.searchBothNamesStreetCityZipCTRL1.LastName = "";
            this.searchBothNamesStreetCityZipCTRL1.Location = new System.Drawing.Point(13, 122);
            this.searchBothNamesStreetCityZipCTRL1.Name = "searchBothNamesStreetCityZipCTRL1";
            this.searchBothNamesStreetCityZipCTRL1.Size = new System.Drawing.Size(291, 145);
            this.searchBothNamesStreetCityZipCTRL1.Street = "";
            this.searchBothNamesStreetCityZipCTRL1.TabIndex = 12;
            this.searchBothNamesStreetCityZipCTRL1.Zip = "";
            this.searchBothNamesStreetCityZipCTRL1.NameSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchBothNamesStreetCityZipCTRL.NameSetDlg(this.searchNameCTRL1_NameSet);
            // 
            // lstActivityType
            // 
            this.lstActivityType.AllowMultiSelect = true;
            this.lstActivityType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstActivityType.DataSource = null;
            this.lstActivityType.DisplayMember = "";
            this.lstActivityType.IGStyleSetName = "";
            this.lstActivityType.Location = new System.Drawing.Point(0, 0);
            this.lstActivityType.Margin = new System.Windows.Forms.Padding(1);
            this.lstActivityType.MultiLine = false;
            this.lstActivityType.Name = "lstActivityType";
            this.lstActivityType.Separator = ";";
            this.lstActivityType.Size = new System.Drawing.Size(340, 30);
            this.lstActivityType.TabIndex = 11;
            // 
            // grpActivityType
            // 
            this.grpActivityType.Controls.Add(this.lstActivityType);
            this.grpActivityType.Dock = System.Windows.Forms.DockStyle.None;
            this.grpActivityType.Location = new System.Drawing.Point(332, 117);
            this.grpActivityType.Name = "grpActivityType";
            this.grpActivityType.Size = new System.Drawing.Size(346, 50);
            this.grpActivityType.TabIndex = 0;
            this.grpActivityType.Text = "Activity type";
            // 
            // chboxShowAreasRelations
            // 
            this.chboxShowAreasRelations.Location = new System.Drawing.Point(636, 125);
            this.chboxShowAreasRelations.Name = "chboxShowAreasRelations";
            this.chboxShowAreasRelations.Size = new System.Drawing.Size(281, 30);
            this.chboxShowAreasRelations.TabIndex = 17;
            this.chboxShowAreasRelations.Text = "Show AREA colums for OrgUnit";
            this.chboxShowAreasRelations.CheckedChanged += new System.EventHandler(this.chboxShowAreasRelations_CheckedChanged);
            // 
            // chkAddress
            // 
            this.chkAddress.Location = new System.Drawing.Point(636, 186);
            this.chkAddress.Name = "chkAddress";
            this.chkAddress.Size = new System.Drawing.Size(281, 35);
            this.chkAddress.TabIndex = 19;
            this.chkAddress.Text = "Show all addresses for a person";
            // 
            // chkChainProviderOnly
            // 
            this.chkChainProviderOnly.Location = new System.Drawing.Point(636, 186);
            this.chkChainProviderOnly.Name = "chkChainProviderOnly";
            this.chkChainProviderOnly.Size = new System.Drawing.Size(281, 35);
            this.chkChainProviderOnly.TabIndex = 19;
            this.chkChainProviderOnly.Text = "Show chain providers only";
            // 
            // lblICOSearch
            // 
            this.lblICOSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblICOSearch.AutoSize = false;
            this.lblICOSearch.Location = new System.Drawing.Point(211, 237);
            this.lblICOSearch.Name = "lblICOSearch";
            this.lblICOSearch.Size = new System.Drawing.Size(120, 22);
            this.lblICOSearch.TabIndex = 69;
            this.lblICOSearch.Text = "ICO:";
            // 
            // txtICOSearch
            // 
            this.txtICOSearch.Location = new System.Drawing.Point(380, 231);
            this.txtICOSearch.Name = "txtICOSearch";
            this.txtICOSearch.Size = new System.Drawing.Size(165, 26);
            this.txtICOSearch.TabIndex = 5;
            this.txtICOSearch.ValueChanged += new System.EventHandler(this.txtICOSearch_ValueChanged);
            // 
            // lblDistInstCodeSearch
            // 
            this.lblDistInstCodeSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDistInstCodeSearch.AutoSize = false;
            this.lblDistInstCodeSearch.Location = new System.Drawing.Point(211, 264);
            this.lblDistInstCodeSearch.Name = "lblDistInstCodeSearch";
            this.lblDistInstCodeSearch.Size = new System.Drawing.Size(120, 22);
            this.lblDistInstCodeSearch.TabIndex = 69;
            this.lblDistInstCodeSearch.Text = "Code:";
            // 
            // txtDistInstCodeSearch
            // 
            this.txtDistInstCodeSearch.Location = new System.Drawing.Point(380, 257);
            this.txtDistInstCodeSearch.Name = "txtDistInstCodeSearch";
            this.txtDistInstCodeSearch.Size = new System.Drawing.Size(165, 26);
            this.txtDistInstCodeSearch.TabIndex = 5;
            this.txtDistInstCodeSearch.ValueChanged += new System.EventHandler(this.txtDistInstCodeSearch_ValueChanged);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.panVisit);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(947, 287);
            // 
            // panVisit
            // 
            this.panVisit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panVisit.Controls.Add(this.lblBannerSearchInst2);
            this.panVisit.Controls.Add(this.ultraPictureBox1);
            this.panVisit.Controls.Add(this.searchDateCTRL1);
            this.panVisit.Controls.Add(this.searchFrequencyExCTRL1);
            this.panVisit.Controls.Add(this.searchUserCTRL1);
            this.panVisit.Controls.Add(this.searchVisitNoteCTRL);
            this.panVisit.Controls.Add(this.searchLastVisitLevelctrl1);
            this.panVisit.Controls.Add(this.grpActivityType);
            this.panVisit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panVisit.Location = new System.Drawing.Point(0, 0);
            this.panVisit.Name = "panVisit";
            this.panVisit.Size = new System.Drawing.Size(947, 287);
            this.panVisit.TabIndex = 6;
            // 
            // lblBannerSearchInst2
            // 
            this.lblBannerSearchInst2.Appearance = appearance28;
            this.lblBannerSearchInst2.Location = new System.Drawing.Point(84, 35);
            this.lblBannerSearchInst2.Name = "lblBannerSearchInst2";
            this.lblBannerSearchInst2.Size = new System.Drawing.Size(200, 43);
            this.lblBannerSearchInst2.TabIndex = 32;
            this.lblBannerSearchInst2.Text = "Search Institution";
            // 
            // ultraPictureBox1
            // 
            this.ultraPictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.ultraPictureBox1.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraPictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox1.Location = new System.Drawing.Point(21, 18);
            this.ultraPictureBox1.Name = "ultraPictureBox1";
            this.ultraPictureBox1.Size = new System.Drawing.Size(60, 60);
            this.ultraPictureBox1.TabIndex = 33;
            // 
            // searchDateCTRL1
            // 
            this.searchDateCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.searchDateCTRL1.IGStyleSetName = "";
            this.searchDateCTRL1.Location = new System.Drawing.Point(701, 165);
            this.searchDateCTRL1.Name = "searchDateCTRL1";
            this.searchDateCTRL1.ShowChecked = false;
            this.searchDateCTRL1.ShowVisible = true;
            this.searchDateCTRL1.Size = new System.Drawing.Size(220, 120);
            this.searchDateCTRL1.TabIndex = 7;
            this.searchDateCTRL1.Type = TelsaVio.Client.Win.App.Forms.Controls.DateTypeEnum.Visit;
            this.searchDateCTRL1.DateSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchDateCTRL.DateSetDlg(this.searchDateCTRL1_DateSet);
            // 
            // searchLastVisitLevelctrl1
            // 
            this.searchLastVisitLevelctrl1.Location = new System.Drawing.Point(331, 165);
            this.searchLastVisitLevelctrl1.Name = "searchLastVisitLevelctrl1";
            this.searchLastVisitLevelctrl1.Size = new System.Drawing.Size(346, 120);
            this.searchLastVisitLevelctrl1.TabIndex = 34;
            // 
            // searchFrequencyExCTRL1
            // 
            this.searchFrequencyExCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.searchFrequencyExCTRL1.FrequencyCondition = "";
            this.searchFrequencyExCTRL1.IGStyleSetName = "";
            this.searchFrequencyExCTRL1.Location = new System.Drawing.Point(701, 11);
            this.searchFrequencyExCTRL1.Name = "searchFrequencyExCTRL1";
            this.searchFrequencyExCTRL1.SearchNotVisited = false;
            this.searchFrequencyExCTRL1.ShowChecked = false;
            this.searchFrequencyExCTRL1.ShowVisible = true;
            this.searchFrequencyExCTRL1.Size = new System.Drawing.Size(220, 106);
            this.searchFrequencyExCTRL1.TabIndex = 27;
            this.searchFrequencyExCTRL1.FrequencySet += new TelsaVio.Client.Win.App.Forms.Controls.SearchFrequencyExCTRL.FrequencySetDlg(this.searchFrequencyExCTRL1_FrequencySet);
            // 
            // searchUserCTRL1
            // 
            this.searchUserCTRL1.AllowedUsers = null;
            this.searchUserCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.searchUserCTRL1.IGStyleSetName = "";
            this.searchUserCTRL1.Location = new System.Drawing.Point(331, 11);
            this.searchUserCTRL1.MaxSelectedUsers = 2147483647;
            this.searchUserCTRL1.Name = "searchUserCTRL1";
            this.searchUserCTRL1.Representatives = null;
            this.searchUserCTRL1.SelectedOrgUnits = null;
            this.searchUserCTRL1.ShowChecked = false;
            this.searchUserCTRL1.ShowVisible = true;
            this.searchUserCTRL1.Size = new System.Drawing.Size(346, 106);
            this.searchUserCTRL1.TabIndex = 8;
            this.searchUserCTRL1.Type = TelsaVio.Client.Win.App.Forms.Controls.UserTypeEnum.User;
            this.searchUserCTRL1.UserSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchUserCTRL.UserSetDlg(this.searchUserCTRL1_UserSet);
            // 
            // searchVisitNoteCTRL
            // 
            this.searchVisitNoteCTRL.BackColor = System.Drawing.Color.Transparent;
            this.searchVisitNoteCTRL.IGStyleSetName = "";
            this.searchVisitNoteCTRL.Location = new System.Drawing.Point(16, 165);
            this.searchVisitNoteCTRL.Name = "searchVisitNoteCTRL";
            this.searchVisitNoteCTRL.NoteText = "";
            this.searchVisitNoteCTRL.SearchChecked = false;
            this.searchVisitNoteCTRL.SearchText = "Search notes also in person card";
            this.searchVisitNoteCTRL.SearchVisible = false;
            this.searchVisitNoteCTRL.ShowChecked = false;
            this.searchVisitNoteCTRL.ShowVisible = false;
            this.searchVisitNoteCTRL.Size = new System.Drawing.Size(295, 121);
            this.searchVisitNoteCTRL.TabIndex = 9;
            this.searchVisitNoteCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.NoteTypeEnum.Visit;
            this.searchVisitNoteCTRL.NoteSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchNoteCTRL.NoteSetDlg(this.searchVisitNoteCTRL_NoteSet);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.panProfile);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(947, 287);
            // 
            // panProfile
            // 
            this.panProfile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panProfile.Controls.Add(this.lblBannerSearchInst3);
            this.panProfile.Controls.Add(this.ultraPictureBox2);
            this.panProfile.Controls.Add(this.searchProfileCTRL1);
            this.panProfile.Controls.Add(this.searchProfileNoteCTRL);
            this.panProfile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panProfile.Location = new System.Drawing.Point(0, 0);
            this.panProfile.Name = "panProfile";
            this.panProfile.Size = new System.Drawing.Size(947, 287);
            this.panProfile.TabIndex = 13;
            // 
            // lblBannerSearchInst3
            // 
            this.lblBannerSearchInst3.Appearance = appearance28;
            this.lblBannerSearchInst3.Location = new System.Drawing.Point(84, 35);
            this.lblBannerSearchInst3.Name = "lblBannerSearchInst3";
            this.lblBannerSearchInst3.Size = new System.Drawing.Size(200, 43);
            this.lblBannerSearchInst3.TabIndex = 33;
            this.lblBannerSearchInst3.Text = "Search Institution";
            // 
            // ultraPictureBox2
            // 
            this.ultraPictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.ultraPictureBox2.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox2.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraPictureBox2.Location = new System.Drawing.Point(21, 18);
            this.ultraPictureBox2.Name = "ultraPictureBox2";
            this.ultraPictureBox2.Size = new System.Drawing.Size(60, 60);
            this.ultraPictureBox2.TabIndex = 34;
            // 
            // searchProfileCTRL1
            // 
            this.searchProfileCTRL1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.searchProfileCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.searchProfileCTRL1.ColGroupWidth = 22;
            this.searchProfileCTRL1.ColProfileWidth = 54;
            this.searchProfileCTRL1.ConditionAnd = false;
            this.searchProfileCTRL1.ConditionVisible = true;
            this.searchProfileCTRL1.IGStyleSetName = "";
            this.searchProfileCTRL1.Location = new System.Drawing.Point(327, 19);
            this.searchProfileCTRL1.Name = "searchProfileCTRL1";
            this.searchProfileCTRL1.OwnerType = null;
            this.searchProfileCTRL1.Size = new System.Drawing.Size(492, 264);
            this.searchProfileCTRL1.TabIndex = 14;
            this.searchProfileCTRL1.ProfileSet += new System.EventHandler(this.searchProfileCTRL1_ProfileSet);
            // 
            // searchProfileNoteCTRL
            // 
            this.searchProfileNoteCTRL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.searchProfileNoteCTRL.BackColor = System.Drawing.Color.Transparent;
            this.searchProfileNoteCTRL.IGStyleSetName = "";
            this.searchProfileNoteCTRL.Location = new System.Drawing.Point(4, 117);
            this.searchProfileNoteCTRL.Name = "searchProfileNoteCTRL";
            this.searchProfileNoteCTRL.NoteText = "";
            this.searchProfileNoteCTRL.SearchChecked = false;
            this.searchProfileNoteCTRL.SearchText = "Search notes also in activity reports";
            this.searchProfileNoteCTRL.SearchVisible = false;
            this.searchProfileNoteCTRL.ShowChecked = false;
            this.searchProfileNoteCTRL.ShowVisible = false;
            this.searchProfileNoteCTRL.Size = new System.Drawing.Size(321, 166);
            this.searchProfileNoteCTRL.TabIndex = 15;
            this.searchProfileNoteCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.NoteTypeEnum.InstProfile;
            this.searchProfileNoteCTRL.NoteSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchNoteCTRL.NoteSetDlg(this.searchProfileNoteCTRL_NoteSet);
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.panContactHours);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(947, 287);
            // 
            // panContactHours
            // 
            this.panContactHours.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panContactHours.Controls.Add(this.lblBannerSearchInst4);
            this.panContactHours.Controls.Add(this.ultraPictureBox3);
            this.panContactHours.Controls.Add(this.searchContactHoursCTRL1);
            this.panContactHours.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panContactHours.Location = new System.Drawing.Point(0, 0);
            this.panContactHours.Name = "panContactHours";
            this.panContactHours.Size = new System.Drawing.Size(947, 287);
            this.panContactHours.TabIndex = 19;
            // 
            // lblBannerSearchInst4
            // 
            this.lblBannerSearchInst4.Appearance = appearance28;
            this.lblBannerSearchInst4.Location = new System.Drawing.Point(84, 35);
            this.lblBannerSearchInst4.Name = "lblBannerSearchInst4";
            this.lblBannerSearchInst4.Size = new System.Drawing.Size(200, 43);
            this.lblBannerSearchInst4.TabIndex = 34;
            this.lblBannerSearchInst4.Text = "Search Institution";
            // 
            // ultraPictureBox3
            // 
            this.ultraPictureBox3.BackColor = System.Drawing.Color.Transparent;
            this.ultraPictureBox3.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraPictureBox3.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox3.Location = new System.Drawing.Point(21, 18);
            this.ultraPictureBox3.Name = "ultraPictureBox3";
            this.ultraPictureBox3.Size = new System.Drawing.Size(60, 60);
            this.ultraPictureBox3.TabIndex = 35;
            // 
            // searchContactHoursCTRL1
            // 
            this.searchContactHoursCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.searchContactHoursCTRL1.IGStyleSetName = "";
            this.searchContactHoursCTRL1.Location = new System.Drawing.Point(327, 19);
            this.searchContactHoursCTRL1.Name = "searchContactHoursCTRL1";
            this.searchContactHoursCTRL1.SelectedContactHours = null;
            this.searchContactHoursCTRL1.Size = new System.Drawing.Size(413, 231);
            this.searchContactHoursCTRL1.TabIndex = 1;
            this.searchContactHoursCTRL1.HoursSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchContactHoursCTRL.HoursSetDlg(this.searchContactHoursCTRL1_HoursSet);
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Controls.Add(this.panTarget);
            this.ultraTabPageControl6.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl6.Size = new System.Drawing.Size(947, 287);
            // 
            // ultraTabPageControl7
            // 
            this.ultraTabPageControl7.Controls.Add(this.panMessages);
            this.ultraTabPageControl7.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl7.Name = "ultraTabPageControl7";
            this.ultraTabPageControl7.Size = new System.Drawing.Size(947, 287);
            // 
            // panTarget
            // 
            this.panTarget.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panTarget.Controls.Add(this.searchBuCTRL1);
            this.panTarget.Controls.Add(this.lblBannerSearchInst5);
            this.panTarget.Controls.Add(this.ultraPictureBox4);
            this.panTarget.Controls.Add(this.chkShowOnlyTargeted);
            this.panTarget.Controls.Add(this.chkShowAlsoInactive);
            this.panTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panTarget.Location = new System.Drawing.Point(0, 0);
            this.panTarget.Name = "panTarget";
            this.panTarget.Size = new System.Drawing.Size(947, 287);
            this.panTarget.TabIndex = 0;
            // 
            // panMessages
            // 
            this.panMessages.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panMessages.BackColor = System.Drawing.Color.Transparent;
            this.panMessages.Controls.Add(this.lblBannerSearchInst6);
            this.panMessages.Controls.Add(this.ultraPictureBox5);
            this.panMessages.Controls.Add(this.chkFilterByMessages);
            this.panMessages.Controls.Add(this.searchMessageDateCTRL);
            this.panMessages.Controls.Add(this.searchMessageUserCTRL);
            this.panMessages.Controls.Add(this.chkReadMessages);
            this.panMessages.Controls.Add(this.chkUnreadMessages);
            this.panMessages.Controls.Add(this.chkInfoMessages);
            this.panMessages.Controls.Add(this.chkWithButtonsMessages);
            this.panMessages.Controls.Add(this.searchMessageCTRL);
            this.panMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMessages.Location = new System.Drawing.Point(0, 0);
            this.panMessages.Name = "panMessages";
            this.panMessages.Size = new System.Drawing.Size(947, 287);
            this.panMessages.TabIndex = 0;
            // 
            // searchBuCTRL1
            // 
            this.searchBuCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.searchBuCTRL1.BUlist = null;
            this.searchBuCTRL1.IGStyleSetName = "";
            this.searchBuCTRL1.Location = new System.Drawing.Point(327, 19);
            this.searchBuCTRL1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.searchBuCTRL1.Name = "searchBuCTRL1";
            this.searchBuCTRL1.SelectedBUlist = null;
            this.searchBuCTRL1.Size = new System.Drawing.Size(450, 200);
            this.searchBuCTRL1.TabIndex = 14;
            this.searchBuCTRL1.BuSet += new welvolor.dalnetix.Client.Win.App.Forms.Controls.SearchBuCTRL.BuSetDlg(this.searchBuCTRL1_BuSet);
            // 
            // lblBannerSearchInst5
            // 
            this.lblBannerSearchInst5.Appearance = appearance28;
            this.lblBannerSearchInst5.Location = new System.Drawing.Point(84, 35);
            this.lblBannerSearchInst5.Name = "lblBannerSearchInst5";
            this.lblBannerSearchInst5.Size = new System.Drawing.Size(200, 43);
            this.lblBannerSearchInst5.TabIndex = 33;
            this.lblBannerSearchInst5.Text = "Search Institution";
            // 
            // ultraPictureBox4
            // 
            this.ultraPictureBox4.BackColor = System.Drawing.Color.Transparent;
            this.ultraPictureBox4.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox4.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraPictureBox4.Location = new System.Drawing.Point(21, 18);
            this.ultraPictureBox4.Name = "ultraPictureBox4";
            this.ultraPictureBox4.Size = new System.Drawing.Size(60, 60);
            this.ultraPictureBox4.TabIndex = 34;
            // 
            // lblBannerSearchInst6
            // 
            this.lblBannerSearchInst6.Appearance = appearance28;
            this.lblBannerSearchInst6.Location = new System.Drawing.Point(84, 35);
            this.lblBannerSearchInst6.Name = "lblBannerSearchInst6";
            this.lblBannerSearchInst6.Size = new System.Drawing.Size(200, 43);
            this.lblBannerSearchInst6.TabIndex = 33;
            this.lblBannerSearchInst6.Text = "Search Institution";
            // 
            // ultraPictureBox5
            // 
            this.ultraPictureBox5.BackColor = System.Drawing.Color.Transparent;
            this.ultraPictureBox5.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraPictureBox5.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox5.Location = new System.Drawing.Point(21, 18);
            this.ultraPictureBox5.Name = "ultraPictureBox5";
            this.ultraPictureBox5.Size = new System.Drawing.Size(60, 60);
            this.ultraPictureBox5.TabIndex = 34;
            // 
            // chkShowOnlyTargeted
            // 
            this.chkShowOnlyTargeted.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShowOnlyTargeted.Location = new System.Drawing.Point(340, 220);
            this.chkShowOnlyTargeted.Name = "chkShowOnlyTargeted";
            this.chkShowOnlyTargeted.Size = new System.Drawing.Size(380, 29);
            this.chkShowOnlyTargeted.TabIndex = 40;
            this.chkShowOnlyTargeted.Text = "Show only targeted";
            this.chkShowOnlyTargeted.CheckedChanged += new System.EventHandler(this.chkShowOnlyTargeted_CheckedChanged);
            // 
            // chkShowAlsoInactive
            // 
            this.chkShowAlsoInactive.Location = new System.Drawing.Point(340, 250);
            this.chkShowAlsoInactive.Name = "chkShowAlsoInactive";
            this.chkShowAlsoInactive.Size = new System.Drawing.Size(380, 29);
            this.chkShowAlsoInactive.TabIndex = 41;
            this.chkShowAlsoInactive.Text = "Show also inactive";
            this.chkShowAlsoInactive.CheckedChanged += new System.EventHandler(this.chkShowAlsoInactive_CheckedChanged);
            // 
            // chkFilterByMessages
            // 
            this.chkFilterByMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chkFilterByMessages.Location = new System.Drawing.Point(327, 19);
            this.chkFilterByMessages.Name = "chkFilterByMessages";
            this.chkFilterByMessages.Size = new System.Drawing.Size(265, 23);
            this.chkFilterByMessages.TabIndex = 41;
            this.chkFilterByMessages.Text = "Filter institutions by messages ";
            this.chkFilterByMessages.CheckedChanged += new System.EventHandler(this.chkFilterByMessages_CheckedChanged);
            // 
            // chkUnreadMessages
            // 
            this.chkUnreadMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chkUnreadMessages.Location = new System.Drawing.Point(593, 146);
            this.chkUnreadMessages.Name = "chkUnreadMessages";
            this.chkUnreadMessages.Size = new System.Drawing.Size(380, 23);
            this.chkUnreadMessages.TabIndex = 40;
            this.chkUnreadMessages.Text = "with unread messages";
            this.chkUnreadMessages.CheckedChanged += new System.EventHandler(this.chkUnreadMessages_CheckedChanged);
            // 
            // chkInfoMessages
            // 
            this.chkInfoMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chkInfoMessages.Location = new System.Drawing.Point(327, 126);
            this.chkInfoMessages.Name = "chkInfoMessages";
            this.chkInfoMessages.Size = new System.Drawing.Size(380, 23);
            this.chkInfoMessages.TabIndex = 40;
            this.chkInfoMessages.Text = "informative messages";
            this.chkInfoMessages.CheckedChanged += new System.EventHandler(this.chkInfoMessages_CheckedChanged);
            // 
            // chkWithButtonsMessages
            // 
            this.chkWithButtonsMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chkWithButtonsMessages.Location = new System.Drawing.Point(327, 146);
            this.chkWithButtonsMessages.Name = "chkWithButtonsMessages";
            this.chkWithButtonsMessages.Size = new System.Drawing.Size(380, 23);
            this.chkWithButtonsMessages.TabIndex = 40;
            this.chkWithButtonsMessages.Text = "confirming messages";
            this.chkWithButtonsMessages.CheckedChanged += new System.EventHandler(this.chkWithButtonsMessages_CheckedChanged);
            // 
            // searchMessageDateCTRL
            // 
            this.searchMessageDateCTRL.BackColor = System.Drawing.Color.Transparent;
            this.searchMessageDateCTRL.IGStyleSetName = "";
            this.searchMessageDateCTRL.Location = new System.Drawing.Point(327, 53);
            this.searchMessageDateCTRL.Name = "searchMessageDateCTRL";
            this.searchMessageDateCTRL.ShowChecked = false;
            this.searchMessageDateCTRL.ShowVisible = true;
            this.searchMessageDateCTRL.Size = new System.Drawing.Size(250, 65);
            this.searchMessageDateCTRL.TabIndex = 7;
            this.searchMessageDateCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.DateTypeEnum.Messages;
            this.searchMessageDateCTRL.DateSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchDateCTRL.DateSetDlg(this.searchDateCTRL2_DateSet);
            // 
            // searchMessageCTRL
            // 
            this.searchMessageCTRL.BackColor = System.Drawing.Color.Transparent;
            this.searchMessageCTRL.IGStyleSetName = "";
            this.searchMessageCTRL.Location = new System.Drawing.Point(323, 178);
            this.searchMessageCTRL.Name = "searchMessageCTRL";
            this.searchMessageCTRL.SelectedMessages = null;
            this.searchMessageCTRL.Size = new System.Drawing.Size(631, 107);
            this.searchMessageCTRL.TabIndex = 14;
            this.searchMessageCTRL.MessageSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchMessageCTRL.MessageSetDlg(this.searchMessageCTRL1_MessageSet);
            // 
            // chkReadMessages
            // 
            this.chkReadMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chkReadMessages.Location = new System.Drawing.Point(593, 126);
            this.chkReadMessages.Name = "chkReadMessages";
            this.chkReadMessages.Size = new System.Drawing.Size(380, 23);
            this.chkReadMessages.TabIndex = 40;
            this.chkReadMessages.Text = "with already read messages";
            this.chkReadMessages.CheckedChanged += new System.EventHandler(this.chkReadMessages_CheckedChanged);
            // 
            // searchMessageUserCTRL
            // 
            this.searchMessageUserCTRL.AllowedUsers = null;
            this.searchMessageUserCTRL.BackColor = System.Drawing.Color.Transparent;
            this.searchMessageUserCTRL.IGStyleSetName = "";
            this.searchMessageUserCTRL.Location = new System.Drawing.Point(586, 19);
            this.searchMessageUserCTRL.MaxSelectedUsers = 2147483647;
            this.searchMessageUserCTRL.Name = "searchMessageUserCTRL";
            this.searchMessageUserCTRL.Representatives = null;
            this.searchMessageUserCTRL.SelectedOrgUnits = null;
            this.searchMessageUserCTRL.ShowChecked = false;
            this.searchMessageUserCTRL.ShowVisible = true;
            this.searchMessageUserCTRL.Size = new System.Drawing.Size(340, 103);
            this.searchMessageUserCTRL.TabIndex = 8;
            this.searchMessageUserCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.UserTypeEnum.Messages;
            this.searchMessageUserCTRL.UserSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchUserCTRL.UserSetDlg(this.searchMessageUserCTRL_UserSet);
            // 
            // cmdBasicSearchTopClients
            // 
            this.cmdBasicSearchTopClients.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmdBasicSearchTopClients.Info = null;
            this.cmdBasicSearchTopClients.Location = new System.Drawing.Point(20, 154);
            this.cmdBasicSearchTopClients.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.cmdBasicSearchTopClients.Name = "cmdBasicSearchTopClients";
            this.cmdBasicSearchTopClients.Size = new System.Drawing.Size(233, 40);
            this.cmdBasicSearchTopClients.TabIndex = 29;
            this.cmdBasicSearchTopClients.Text = "Top Clients ";
            this.cmdBasicSearchTopClients.Click += new System.EventHandler(this.cmdBasicSearchTopClients_Click);
            // 
            // schMonthViewMain
            // 
            this.schMonthViewMain.AllowDrop = true;
            this.schMonthViewMain.BackColor = System.Drawing.Color.Transparent;
            this.schMonthViewMain.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.schMonthViewMain.IGStyleSetName = "";
            this.schMonthViewMain.Location = new System.Drawing.Point(277, 22);
            this.schMonthViewMain.Name = "schMonthViewMain";
            this.schMonthViewMain.Schedule = null;
            this.schMonthViewMain.Size = new System.Drawing.Size(233, 250);
            this.schMonthViewMain.TabIndex = 28;
            this.schMonthViewMain.TabStop = false;
            // 
            // cmdBasicReset
            // 
            this.cmdBasicReset.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmdBasicReset.Info = null;
            this.cmdBasicReset.Location = new System.Drawing.Point(20, 24);
            this.cmdBasicReset.Name = "cmdBasicReset";
            this.cmdBasicReset.Size = new System.Drawing.Size(233, 40);
            this.cmdBasicReset.TabIndex = 4;
            this.cmdBasicReset.Text = "Reset all conditions";
            this.cmdBasicReset.Click += new System.EventHandler(this.onReset);
            // 
            // cmdBasicRunSearch
            // 
            this.cmdBasicRunSearch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmdBasicRunSearch.Info = null;
            this.cmdBasicRunSearch.Location = new System.Drawing.Point(20, 210);
            this.cmdBasicRunSearch.Name = "cmdBasicRunSearch";
            this.cmdBasicRunSearch.Size = new System.Drawing.Size(233, 61);
            this.cmdBasicRunSearch.TabIndex = 5;
            this.cmdBasicRunSearch.Text = "Search ...";
            this.cmdBasicRunSearch.Click += new System.EventHandler(this.cmdBasicRunSearch_Click);
            // 
            // cmbTargetGroups
            // 
            this.cmbTargetGroups.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmbTargetGroups.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cmbTargetGroups.Location = new System.Drawing.Point(23, 120);
            this.cmbTargetGroups.Name = "cmbTargetGroups";
            this.cmbTargetGroups.Size = new System.Drawing.Size(228, 26);
            this.cmbTargetGroups.TabIndex = 17;
            this.cmbTargetGroups.SelectionChanged += new System.EventHandler(this.cmbTargetGroups_SelectedIndexChanged);
            // 
            // panHeader
            // 
            this.panHeader.Controls.Add(this.panRightTop);
            this.panHeader.Controls.Add(this.panTabLine);
            this.panHeader.Controls.Add(this.tabManager);
            this.panHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panHeader.Location = new System.Drawing.Point(0, 0);
            this.panHeader.Name = "panHeader";
            this.panHeader.Size = new System.Drawing.Size(1453, 316);
            this.panHeader.TabIndex = 17;
            // 
            // panRightTop
            // 
            this.panRightTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panRightTop.Controls.Add(this.btnChooseTGOwners);
            this.panRightTop.Controls.Add(this.cmdBasicSearchTopClients);
            this.panRightTop.Controls.Add(this.schMonthViewMain);
            this.panRightTop.Controls.Add(this.cmbTargetGroups);
            this.panRightTop.Controls.Add(this.cmdBasicRunSearch);
            this.panRightTop.Controls.Add(this.cmdBasicReset);
            this.panRightTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panRightTop.Location = new System.Drawing.Point(951, 29);
            this.panRightTop.Name = "panRightTop";
            this.panRightTop.Size = new System.Drawing.Size(502, 287);
            this.panRightTop.TabIndex = 1;
            // 
            // btnChooseTGOwners
            // 
            this.btnChooseTGOwners.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnChooseTGOwners.Location = new System.Drawing.Point(20, 72);
            this.btnChooseTGOwners.Name = "btnChooseTGOwners";
            this.btnChooseTGOwners.Size = new System.Drawing.Size(233, 40);
            this.btnChooseTGOwners.TabIndex = 30;
            this.btnChooseTGOwners.Text = "Choose TG owners";
            this.btnChooseTGOwners.Click += new System.EventHandler(this.btnChooseTGOwners_Click);
            // 
            // panTabLine
            // 
            this.panTabLine.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panTabLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTabLine.Location = new System.Drawing.Point(951, 0);
            this.panTabLine.Name = "panTabLine";
            this.panTabLine.Size = new System.Drawing.Size(502, 28);
            this.panTabLine.TabIndex = 30;
            // 
            // tabManager
            // 
            this.tabManager.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabManager.Controls.Add(this.ultraTabPageControl1);
            this.tabManager.Controls.Add(this.ultraTabPageControl2);
            this.tabManager.Controls.Add(this.ultraTabPageControl3);
            this.tabManager.Controls.Add(this.ultraTabPageControl4);
            this.tabManager.Controls.Add(this.ultraTabPageControl6);
            this.tabManager.Controls.Add(this.ultraTabPageControl7);
            this.tabManager.Dock = System.Windows.Forms.DockStyle.Left;
            this.tabManager.Location = new System.Drawing.Point(0, 0);
            this.tabManager.Name = "tabManager";
            this.tabManager.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabManager.Size = new System.Drawing.Size(951, 316);
            this.tabManager.TabIndex = 0;
            ultraTab10.Key = "Basic Search";
            ultraTab10.TabPage = this.ultraTabPageControl1;
            ultraTab10.Text = "Basic Search";
            ultraTab11.Key = "Visit";
            ultraTab11.TabPage = this.ultraTabPageControl2;
            ultraTab11.Text = "Visit";
            ultraTab12.Key = "Profiles";
            ultraTab12.TabPage = this.ultraTabPageControl3;
            ultraTab12.Text = "Profiles";
            ultraTab13.Key = "Contact Hours";
            ultraTab13.TabPage = this.ultraTabPageControl4;
            ultraTab13.Text = "Contact Hours";
            ultraTab14.Key = "Target";
            ultraTab14.TabPage = this.ultraTabPageControl6;
            ultraTab14.Text = "Target";
            ultraTab15.Key = "Messages";
            ultraTab15.TabPage = this.ultraTabPageControl7;
            ultraTab15.Text = "Messages";
            this.tabManager.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab10,
            ultraTab11,
            ultraTab12,
            ultraTab13,
            ultraTab14,
            ultraTab15});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(709, 234);
            // 
            // MainSearchLegacyHeader
            // 
            this.Size = new System.Drawing.Size(1453, 316);
            this.Controls.Add(this.panHeader);
            this.Name = "MainSearchLegacyHeader";
            this.ultraTabPageControl1.ResumeLayout(false);
            this.panBasic.ResumeLayout(false);
            this.panBasic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtIdno2_0012)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIdno1_0012)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIdno1_0010)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIncludeInactiveAddresses)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOrgUnits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chboxShowAreasRelations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkChainProviderOnly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtICOSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDistInstCodeSearch)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.panVisit.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            this.panProfile.ResumeLayout(false);
            this.ultraTabPageControl4.ResumeLayout(false);
            this.panContactHours.ResumeLayout(false);
            this.ultraTabPageControl6.ResumeLayout(false);
            this.panTarget.ResumeLayout(false);
            this.ultraTabPageControl7.ResumeLayout(false);
            this.panMessages.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkShowOnlyTargeted)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowAlsoInactive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTargetGroups)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFilterByMessages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUnreadMessages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkReadMessages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInfoMessages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWithButtonsMessages)).EndInit();
            this.panHeader.ResumeLayout(false);
            this.panRightTop.ResumeLayout(false);
            this.panRightTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabManager)).EndInit();
            this.tabManager.ResumeLayout(false);
            this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Container created in InitializeComponent for components such as toolTip1 and the
    /// ImprovedPanelCTRL panels; disposed in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panBasic;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panTarget;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panMessages;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panContactHours;
    private Infragistics.Win.Misc.UltraLabel lblICOSearch;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor txtICOSearch;
    /// <summary>
    /// Its SelectedIndex, not the unit, is what the search objects store as OrgUnitIndex.
    /// </summary>
    private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbOrgUnits;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chboxShowAreasRelations;
    private TelsaVio.Client.Win.App.Forms.Controls.SearchSpecializationCTRL searchSpecializationCTRL1;
    private welvolor.dalnetix.Client.Win.App.Forms.Controls.SearchBuCTRL searchBuCTRL1;
    private TelsaVio.Client.Win.App.Forms.Controls.SearchFrequencyExCTRL searchFrequencyExCTRL1;
    private TelsaVio.Client.Win.App.Forms.Controls.SearchProfileCTRL searchProfileCTRL1;
    private TelsaVio.Client.Win.App.Forms.Controls.SearchDateCTRL searchDateCTRL1;
    private TelsaVio.Client.Win.App.Forms.Controls.SearchDateCTRL searchMessageDateCTRL;
    private dalnetix.Client.Win.Base.UIControls.UltraButton4U cmdBasicRunSearch;
    private TelsaVio.Client.Win.App.Forms.Controls.SearchNoteCTRL searchVisitNoteCTRL;
    private TelsaVio.Client.Win.App.Forms.Controls.SearchNoteCTRL searchProfileNoteCTRL;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panVisit;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panProfile;
    private dalnetix.Client.Win.Base.UIControls.UltraButton4U cmdBasicReset;
    /// <summary>
    /// Shared by both kinds; its Type and SelectedTypes are swapped on every kind switch using the
    /// two type caches.
    /// </summary>
    private TelsaVio.Client.Win.App.Forms.Controls.SearchTypeCTRL searchTypeCTRL1;
    private TelsaVio.Client.Win.App.Forms.Controls.SearchLocationCTRL searchLocationCTRL1;
    /// <summary>
    /// Person name, street, city and zip inputs; shown only for the person kind, while
    /// searchInstNameStreetCityZipCTRL1 takes the same place for institutions.
    /// </summary>
    private TelsaVio.Client.Win.App.Forms.Controls.SearchBothNamesStreetCityZipCTRL searchBothNamesStreetCityZipCTRL1;
    private Infragistics.Win.Misc.UltraLabel lblBannerSearchInst;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkAddress;
    private dalnetix.Client.Win.Base.UIControls.UltraButton4U cmdBasicSearchTopClients;
    private Infragistics.Win.Misc.UltraLabel lblDistInstCodeSearch;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDistInstCodeSearch;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkChainProviderOnly;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panRightTop;
    /// <summary>
    /// Lists the page's target groups; each item carries the TargetGroupOption that the selection
    /// handler passes to the page.
    /// </summary>
    private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbTargetGroups;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkInfoMessages;
    private TelsaVio.Client.Win.App.Forms.Controls.SearchContactHoursCTRL searchContactHoursCTRL1;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkUnreadMessages;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkWithButtonsMessages;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkReadMessages;
    private Infragistics.Win.UltraWinEditors.UltraPictureBox picBoxBasic;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkIncludeInactiveAddresses;
    private Infragistics.Win.Misc.UltraLabel lblBannerSearchInst2;
    private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox1;
    private Infragistics.Win.Misc.UltraLabel lblBannerSearchInst3;
    private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox2;
    private Infragistics.Win.Misc.UltraLabel lblBannerSearchInst4;
    private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox3;
    private Infragistics.Win.Misc.UltraLabel lblBannerSearchInst5;
    private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox4;
    private Infragistics.Win.Misc.UltraLabel lblBannerSearchInst6;
    private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox5;
    /// <summary>
    /// Visit representatives and org units; a non-empty choice also triggers the visit date
    /// default.
    /// </summary>
    private TelsaVio.Client.Win.App.Forms.Controls.SearchUserCTRL searchUserCTRL1;
    /// <summary>
    /// Users for the Messages tab, stored as MessageResultUsers.
    /// </summary>
    private TelsaVio.Client.Win.App.Forms.Controls.SearchUserCTRL searchMessageUserCTRL;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowOnlyTargeted;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowAlsoInactive;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkFilterByMessages;
    /// <summary>
    /// Month calendar bound to the session schedule; double-click requests the planner form.
    /// </summary>
    private TelsaVio.Client.Win.App.Controls.Planning.ScheduleMonthViewWithTodayCTRL schMonthViewMain;
    private System.Windows.Forms.RadioButton rbInstitution;
    private System.Windows.Forms.RadioButton rbPerson;
    /// <summary>
    /// Shows ID box texts and the target-group owners text.
    /// </summary>
    private System.Windows.Forms.ToolTip toolTip1;
    private TelsaVio.Client.Win.App.Forms.Controls.SearchMessageCTRL searchMessageCTRL;
    /// <summary>
    /// Multi-select list of activity types; its data source is rebound by ChangeLayoutForType for
    /// each kind.
    /// </summary>
    private welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL lstActivityType;
    private Infragistics.Win.Misc.UltraGroupBox grpActivityType;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor txtIdno2_0012;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor txtIdno1_0012;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor txtIdno1_0010;
    private Infragistics.Win.Misc.UltraLabel lblIdno2_0012;
    private Infragistics.Win.Misc.UltraLabel lblIdno1_0012;
    private Infragistics.Win.Misc.UltraLabel lblIdno1_0010;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panHeader;
    /// <summary>
    /// Tabs are looked up by key: "Basic Search", "Visit", "Profiles", "Contact Hours", "Target"
    /// and "Messages".
    /// </summary>
    private Infragistics.Win.UltraWinTabControl.UltraTabControl tabManager;
    private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl7;
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panTabLine;
    /// <summary>
    /// Institution name, street, city and zip inputs; visible only for the institution kind and
    /// moved onto the person control's position.
    /// </summary>
    private TelsaVio.Client.Win.App.Forms.Controls.SearchInstNameStreetCityZipCTRL searchInstNameStreetCityZipCTRL1;
    /// <summary>
    /// Last-visit level filters for the Visit tab; its SearchFilter is set to the current kind in
    /// ChangeDesignForType.
    /// </summary>
    private welvolor.dalnetix.Client.Win.App.Forms.Controls.SearchLastVisitLevelCTRL searchLastVisitLevelctrl1;
    private Infragistics.Win.Misc.UltraButton btnChooseTGOwners;
}
