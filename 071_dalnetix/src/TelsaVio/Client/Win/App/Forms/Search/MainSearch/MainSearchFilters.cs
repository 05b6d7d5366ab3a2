/*
 * Holds the state of the main search form's filters as a ReactiveUI object, fills its checklists
 * from background reads, and converts that state to search value objects and back. The constructor
 * builds the sub-filters and merges all their change streams into FilterChanged. The `_loading`
 * counter mutes that stream, and a throttled subscription raises the header counts. LoadAsync and
 * LoadTypeDataAsync read data on the thread pool and apply it under the `_loading` guard. SetType
 * switches between person and institution and reloads the lists that depend on the type. The
 * To…Search methods and Fill build the criteria, while Load resets everything and repopulates from
 * a saved SearchUserFilter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Values.SearchObjects;
using Dalnetix.ActivityCR.Service.Contract;
using dalnetix.Client.Smart.Shared;
using dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.ModuleSettings;
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Contract.Dto;
using Dalnetix.TerritoryManagement.Contract.Settings;
using Dalnetix.TerritoryManagement.Settings;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Config;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.SearchObjects;
using ReactiveUI;
using Serilog;
using DialogResult = System.Windows.Forms.DialogResult;
using static TelsaVio.Core.Values.DynFldItemVO;

namespace TelsaVio.Client.Win.App.Forms.Search.MainSearch;

/// <summary>
/// State of the filters of the main search form and their mapping to the search criteria
/// (person, institution, visit, profile, target and message search).
/// </summary>
public sealed class MainSearchFilters : ReactiveObject
{
    /// <summary>
    /// Logger tagged with this class as its source context; used wherever a lookup failure is
    /// logged and swallowed.
    /// </summary>
    private static readonly ILogger Log = Serilog.Log.ForContext<MainSearchFilters>();

    /// <summary>
    /// Taken from the SearchSettingsProvider in the constructor; supplies the last visit level
    /// ranges, colours and profile ids.
    /// </summary>
    private readonly SearchSettings _searchSettings;
    /// <summary>
    /// Nesting counter, not a flag. Every bulk change increments it and decrements it in a finally
    /// block, so nested calls (Load calling ResetAll) keep it above zero until the outermost one
    /// ends. FilterChanged emits only while it is zero, so callers raise the counts themselves
    /// afterwards.
    /// </summary>
    private int _loading;
    /// <summary>
    /// Cached person search configuration, filled lazily by ConfigCaption; it stays null while
    /// loading fails, so the read is retried on the next caption request.
    /// </summary>
    private SearchConfigBO _personConfig;

    /// <summary>
    /// These keys are the parameters ResetFilterCommand understands; NameKey equals nameof(Name)
    /// and is also used as the property name raised when the name changes.
    /// </summary>
    public const string NameKey = "Name";
    public const string DistrictsKey = "Districts";
    public const string TypesKey = "Types";
    public const string SpecializationsKey = "Specializations";
    public const string VisitsKey = "Visits";
    public const string ProfilesKey = "Profiles";
    public const string AdvancedKey = "Advanced";

    /// <summary>
    /// Read once when the object is created; the Show… properties consult it on every get.
    /// </summary>
    private readonly SearchModuleSetting _setting =
        AppSession.Instance.GetModuleSetting<SearchModuleSetting>();

    /// <summary>
    /// Districts related to the data owner's person, filled by LoadAsync. They are the district
    /// checklist's items and its default checks, and they are what SelectedDistricts falls back to
    /// when nothing is checked.
    /// </summary>
    private readonly List<GeoUnitVO> _userDistricts = new();
    /// <summary>
    /// Listener whose token ties a profile selector dialog completion to the request that opened
    /// it.
    /// </summary>
    private readonly GuiRequestor.DialogListener _profileSelector = new();

    /// <summary>
    /// Starts as person; the defaults of the two specialization flags and ProfilesTogether match
    /// the values the reset methods restore.
    /// </summary>
    private bool _isPerson = true;
    private string _firstName;
    private string _lastName;
    private string _institutionName;
    private string _street;
    private string _city;
    private string _zip;
    private string _ico;
    private string _distributorCode;
    private string _idNo1_0010;
    private string _idNo1_0012;
    private string _idNo2_0012;
    private bool _showAllAddresses;
    private bool _chainProviderOnly;
    private bool _includeInactiveAddresses;
    private bool _specialization2 = true;
    private bool _specialization3 = true;
    private bool _showFrequency;
    private bool _notVisited;
    private bool _profilesTogether = true;
    private string _visitNote;
    private bool _filterGreen;
    private bool _filterBlue;
    private bool _filterRed;
    private bool _filterByProfile;
    private string _profileNote;
    private bool _onlyTargeted;
    private bool _showAlsoInactive;
    private bool _filterByMessages;
    private bool _unreadMessages;
    private bool _readMessages;
    private bool _infoMessages;
    private bool _withButtonsMessages;
    private bool _showAreaColumns;
    private OrgUnitVO _selectedOrgUnit;

    /// <summary>
    /// Builds the sub-filters with localized captions, builds the contact hours days, wires the
    /// commands, and composes FilterChanged. The owner window is passed only to the two user
    /// filters.
    /// </summary>
    public MainSearchFilters(IWin32Window owner)
    {
        // The second caption is the text of the filter's 'show column' option; MessageDate and
        // MessageUsers get null there.
        VisitDate = new DateRangeFilter(SharedStringsHelper.Text("grpVisitDate", "Visit Date"),
            SharedStringsHelper.Text("chkShowLastVisit", "Show last visit date"));
        VisitedBy = new UserFilter(SharedStringsHelper.Text("VisitedBy", "Visited by"), owner,
            UserFilter.AllowedFor(SectionType.Activity),
            SharedStringsHelper.Text("chkShowVisitors", "Show visitor names"));
        MessageDate = new DateRangeFilter(
            SharedStringsHelper.Text("MessageValidityDate", "Message Validity Date"), null);
        MessageUsers = new UserFilter(
            SharedStringsHelper.Text("lblMessageResultRep", "Message confirmed by"), owner,
            UserFilter.AllowedFor(SectionType.Activity), null);
        Districts = new ChecklistFilter(
            SharedStringsHelper.Text("grpGeoLocation", "Geographic Location"), false);
        // TypesLabel is read here while IsPerson is still true, so it yields the person caption.
        Types = new ChecklistFilter(TypesLabel, false);
        Specializations = new ChecklistFilter(
            SharedStringsHelper.Text("grpSpecialization", "Specialization"), false);
        ActivityTypes = new ChecklistFilter(
            SharedStringsHelper.Text("grpActivityType", "Activity types"), false);
        BusinessUnits = new ChecklistFilter(
            SharedStringsHelper.Text("grpShowTargeted", "Show targeted from"), false);
        Messages = new ChecklistFilter(
            SharedStringsHelper.Text("panMessages", "Messages"), false);

        // The calendar service decides which of the seven days start as working days.
        var calendar = Locator.Get<ICalendarService>("CalendarService");
        var culture = System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat;
        // Range(1, 7) gives 1..7 and i % 7 turns 7 into 0, so days run Monday (1) to Saturday (6),
        // then Sunday (0). The value is both the DayOfWeek cast and the index into
        // AbbreviatedDayNames, which starts at Sunday.
        ContactHours = Enumerable.Range(1, 7).Select(i => i % 7)
            .Select(d => new ContactHoursDay(d, culture.AbbreviatedDayNames[d],
                calendar.IsWorkingDay((DayOfWeek)d))).ToList();
        _searchSettings = (SearchSettings)Locator.Get<SearchSettingsProvider>().Settings;

        AddProfileCommand = ReactiveCommand.Create(AddProfile);
        RemoveProfileCommand = ReactiveCommand.Create<ItemValueRelation>(RemoveProfile);
        ResetFilterCommand = ReactiveCommand.Create<string>(ResetFilter);
        // Only the handler is stored here; AddProfile attaches it to GuiRequestor for each request
        // and the completion handler detaches it.
        _profileSelector.EventHandler = ProfileSelector_DialogCompleted;

        // Both subscriptions ask VisitDate for its conditional default once a visit criterion
        // appears: a non-empty visited-by selection or a non-empty visit note. Emptying them again
        // triggers nothing.
        VisitedBy.WhenAnyValue(f => f.IsEmpty)
            .Where(empty => !empty)
            .Subscribe(_ => VisitDate.SetDefaultConditional());
        this.WhenAnyValue(f => f.VisitNote)
            .Where(n => !string.IsNullOrEmpty(n))
            .Subscribe(_ => VisitDate.SetDefaultConditional());

        // One stream for every user-visible change: this object's own property changes, the
        // sub-filters' Changed events, the checklist tree selections, each contact hours day and
        // both frequency conditions. The Where is evaluated per event, so anything raised while
        // _loading is above zero is dropped.
        FilterChanged = Observable.Merge(
                Changed.Select(_ => Unit.Default),
                VisitDate.Changed.Select(_ => Unit.Default),
                VisitedBy.Changed.Select(_ => Unit.Default),
                MessageDate.Changed.Select(_ => Unit.Default),
                MessageUsers.Changed.Select(_ => Unit.Default),
                Districts.Tree.SelectionChanged,
                Types.Tree.SelectionChanged,
                Specializations.Tree.SelectionChanged,
                ActivityTypes.Tree.SelectionChanged,
                BusinessUnits.Tree.SelectionChanged,
                Messages.Tree.SelectionChanged,
                Observable.Merge(ContactHours.Select(d =>
                    d.Changed.Select(_ => Unit.Default))),
                Frequency1.Changed.Select(_ => Unit.Default),
                Frequency2.Changed.Select(_ => Unit.Default))
            .Where(_ => _loading == 0);
        // A burst of changes within 50 ms produces one RaiseCounts after the burst. Throttle emits
        // on a timer scheduler, so ObserveOn returns to the UI thread before the property
        // notifications are raised.
        FilterChanged.Throttle(TimeSpan.FromMilliseconds(50))
            .ObserveOn(RxApp.MainThreadScheduler)
            .Subscribe(_ => RaiseCounts());
    }

    /// <summary>Loads the user's districts, the specializations and the organization units to target.</summary>
    public async Task LoadAsync()
    {
        // Everything that touches the data layer runs on the thread pool and returns one tuple.
        // Business units are sorted by display name, and specializations exclude hidden ones.
        var loaded = await Task.Run(() =>
        {
            var bu = OrgUnitBO.getList(OrgUnitVO.OrgUnitType.BusinessUnit);
            bu.Sort(new OrgUnitVO.DisplayNameSortComparer());
            return (
                Districts: ReadDistricts(),
                BusinessUnits: bu.Cast<OrgUnitVO>().ToList(),
                OrgUnits: OrgUnitSL.Instance.Lines.Cast<OrgUnitVO>().ToList(),
                Specializations: SpecializationSL.Instance.ListWithoutHidden.Cast<SpecializationVO>().ToList());
        });
        // The results are applied after the await under the guard, so the checklist loads do not
        // fire FilterChanged one by one.
        _loading++;
        try
        {
            _userDistricts.Clear();
            _userDistricts.AddRange(loaded.Districts);
            // The user districts are also passed as the default checks, in the same position where
            // LoadTypes passes the preferred types. Specializations and business units get an
            // empty default set.
            Districts.Load(_userDistricts, g => g.Id, g => g.GeoUnitName, _userDistricts);
            Specializations.Load(loaded.Specializations, s => s.Id, s => s.SpecializationName,
                Array.Empty<SpecializationVO>());
            BusinessUnits.Load(loaded.BusinessUnits, o => o.Id, o => o.OrgUnitName,
                Array.Empty<OrgUnitVO>());
            OrgUnits = loaded.OrgUnits;
        }
        finally
        {
            _loading--;
        }

        // Raised outside the guard, and only then is the type-dependent data read; the counts are
        // refreshed once at the end.
        this.RaisePropertyChanged(nameof(OrgUnits));
        await LoadTypeDataAsync();
        RaiseCounts();
    }

    /// <summary>Reloads the part of the filters that depends on the person/institution type: the customer
    /// messages and the profile of the last visit levels.</summary>
    public async Task LoadTypeDataAsync()
    {
        // IsPerson is captured before the background read. If SetType switches the type while the
        // read runs, the results belong to the old type and are discarded without touching any
        // state.
        var isPerson = IsPerson;
        var data = await
            Task.Run(() => (messages: ReadCustomerMessages(isPerson), profile: ReadLastVisitProfile()));
        if (isPerson != IsPerson)
        {
            return;
        }

        _loading++;
        try
        {
            // The messages checklist is only refilled when the messages tab is enabled; SetType
            // has already emptied it.
            if (ShowMessages)
            {
                Messages.Load(data.messages, m => m.Id, m => m.Title, Array.Empty<MessageDto>());
            }

            // Null when no last visit profile is configured or its lookup failed; otherwise a
            // tooltip naming the profile, e.g. "Filter by selected value of the profile 'X'".
            FilterByProfileText = data.profile == null
                ? null
                : string.Format(
                    SharedStringsHelper.Text("chkFilterByProfileToolTipText",
                        "Filter by selected value of the profile '{0}'"), data.profile);
        }
        finally
        {
            _loading--;
        }

        this.RaisePropertyChanged(nameof(FilterByProfileText));
        this.RaisePropertyChanged(nameof(HasLastVisitLevels));
    }

    public IObservable<Unit> FilterChanged { get; }

    // ---------------------------------------------------------------- Type Name

    public bool IsPerson
    {
        get => _isPerson;
        // The setter is private so the type changes only through SetType; IsInstitution is
        // derived, so its change is raised along with it.
        private set
        {
            this.RaiseAndSetIfChanged(ref _isPerson, value);
            this.RaisePropertyChanged(nameof(IsInstitution));
        }
    }

    public bool IsInstitution => !IsPerson;

    /// <summary>
    /// IsPerson must be set first, because LoadTypes, IsVisitType and LoadLastVisitLevels all
    /// branch on it. The messages checklist is emptied here and is filled only by
    /// LoadTypeDataAsync. Profile conditions are dropped. The label and visibility notifications
    /// and the counts are raised after the guard ends.
    /// </summary>
    public void SetType(bool isPerson, IEnumerable<TypeVO> selectedTypes)
    {
        _loading++;
        try
        {
            IsPerson = isPerson;
            LoadTypes(selectedTypes);
            var visitTypes = ActivityTypeSL.Instance.List.Where(IsVisitType).ToList();
            ActivityTypes.Load(visitTypes, a => a.Id, a => a.TypeName, Array.Empty<ActivityTypeVO>());
            Messages.Load(Array.Empty<MessageDto>(), m => m.Id, m => m.Title, Array.Empty<MessageDto>());
            LoadLastVisitLevels();
            ProfileConditions.Clear();
        }
        finally
        {
            _loading--;
        }

        RaiseType();
        RaiseCounts();
    }

    /// <summary>
    /// An activity type counts as a visit type only if it allows a contact report and its detail
    /// control is the visit kind of the current type. LoadVisits uses the same test to drop saved
    /// types of the other kind.
    /// </summary>
    private bool IsVisitType(ActivityTypeVO type) =>
        type.CanHaveContactReport && type.ActivityDetailControl ==
        (IsPerson ? ActivityTypeVO.ActivityDetailControlType.PersonVisit : ActivityTypeVO.ActivityDetailControlType.InstitutionVisit);

    /// <summary>
    /// The preferred types come from the organization unit's preferred types of the matching
    /// subtype. When there are none, they fall back to the first doctor type or to the pharmacy
    /// type.
    /// </summary>
    private void LoadTypes(IEnumerable<TypeVO> selected)
    {
        List<TypeVO> all;
        List<TypeVO> preferred;
        if (IsPerson)
        {
            all = LocalPersonTypeSLFilteredByModuleSettings.List.Cast<TypeVO>().ToList();
            preferred = TypeBO.Filter<PersonTypeVO>(AppSession.Instance.OrgUnitPreferredTypes)
                .Cast<TypeVO>().ToList();
            if (preferred.Count == 0)
            {
                // The doctor is looked up in LocalPersonTypeSL, not in the module-filtered list;
                // the intersection below removes it if the module settings hide it.
                var doctor = LocalPersonTypeSL.List.FirstOrDefault(t => t.IsDoctor);
                if (doctor != null)
                {
                    preferred.Add(doctor);
                }
            }
        }
        else
        {
            all = InstitutionTypeSLFilteredByModuleSettings.List.Cast<TypeVO>().ToList();
            preferred = TypeBO.Filter<InstitutionTypeVO>(AppSession.Instance.OrgUnitPreferredTypes)
                .Cast<TypeVO>().ToList();
            if (preferred.Count == 0)
            {
                preferred.Add(InstitutionTypeSL.GetPharmacy());
            }
        }

        // Preferred types are kept only if they appear in the selectable list, so a fallback type
        // excluded by module settings is not checked by default.
        preferred = preferred.Where(all.Contains).ToList();
        Types.Load(all, t => t.Id, t => t.TypeName, preferred);
        if (selected != null)
        {
            // A non-null selection replaces the defaults, limited to selectable types. Null keeps
            // the preferred types checked.
            Types.SetChecked(selected.Where(all.Contains), t => t.Id);
        }
    }

    public string TypesLabel => IsPerson
        ? SharedStringsHelper.Text("grpBoxPersType", "Person Type")
        : SharedStringsHelper.Text("grpBoxInstType", "Institution Type");

    // label texts without the trailing colon
    private static string Label(string key, string fallback) =>
        SharedStringsHelper.Text(key, fallback).Trim().TrimEnd(':').Trim();

    /// <summary>
    /// Every label below goes through Label: a resource of "Street :" becomes "Street :" after the
    /// first Trim, "Street " after TrimEnd(':'), and "Street" after the last Trim.
    /// </summary>
    public static string FirstNameLabel => Label("lblFName", "First Name");
    public static string StreetLabel => Label("lblStreet", "Street");
    public static string CityLabel => Label("lblCity", "City");
    public static string ZipLabel => Label("lblZip", "Zip");
    public static string DistributorCodeLabel => Label("lblDistInstCodeSearch", "Code");
    public static string ShowAllAddressesText => Label("chkAddress", "Show all addresses for a Person");
    public static string ChainProviderOnlyText => Label("chkChainProviderOnly",
        "Show chain providers only");
    public static string IncludeInactiveAddressesText => Label("chkIncludeInactiveAddresses",
        "Include inactive addresses");
    public static string Specialization2Text => Label("chk2", "Second");
    public static string Specialization3Text => Label("chk3", "Third");
    public static string ShowFrequencyText => Label("chkShowFreq", "Show Frequency");
    public static string NotVisitedText => Label("F0", "Not visited");
    public static string FrequencyLabel => Label("grpFrequency", "Frequency");
    public static string VisitNoteLabel => Label("grpBoxVisitNote", "Visit Notes");
    public static string ContactHoursLabel => Label("grpContactHours", "Contact Hours");
    public static string TargetLabel => Label("panTarget", "Target Group");
    public static string OnlyTargetedText => Label("chkShowOnlyTargeted", "Show only targeted");
    public static string ShowAlsoInactiveText => Label("chkShowAlsoInactive", "Show also inactive");
    public static string MessagesLabel => Label("panMessages", "Messages");
    public static string FilterByMessagesText => Label("chkFilterByMessages", "Only with messages");
    public static string UnreadMessagesText => Label("chkUnreadMessages", "with unread messages");
    public static string ReadMessagesText => Label("chkReadMessages", "with read/confirmed messages");
    public static string InfoMessagesText => Label("chkInfoMessages", "with informative messages");
    public static string WithButtonsMessagesText => Label("chkWithButtonsMessages", "with confirmative messages");
    public static string ShowAreaColumnsText => Label("chboxShowAreasRelations", "Show AREA columns for OrgUnit");
    public static string AllConditionsText => Label("rbAnd", "All");
    public static string AnyConditionText => Label("rbOr", "Or");

    /// <summary>
    /// TrimEnd with both ':' and ' ' strips any mix of trailing colons and spaces: "Last Name: "
    /// becomes "Last Name".
    /// </summary>
    public string NameLabel => IsPerson
        ? SharedStringsHelper.Text("lblLName", "Last Name:").TrimEnd(':', ' ')
        : SharedStringsHelper.Text("lblInstName", "Inst. Name:").TrimEnd(':', ' ');

    /// <summary>
    /// The person fallback has no colon and the institution one does; both end up without it.
    /// </summary>
    public string IcoLabel => (IsPerson
            ? SharedStringsHelper.Text("lblICOSearch_Pers", "SSN")
            : SharedStringsHelper.Text("lblICOSearch", "ICO:"))
        .TrimEnd(':', ' ');

    public string ProfilesLabel => IsPerson
        ? SharedStringsHelper.Text("grpBoxPersProfile", "Person Profiles")
        : SharedStringsHelper.Text("grpBoxInstProfile", "Institution Profiles");

    /// <summary>
    /// Specializations exist only for persons, and then only when the module setting enables them.
    /// </summary>
    public bool ShowSpecializations => IsPerson && _setting.ShowSpecializations;

    /// <summary>
    /// ICO is always shown for institutions; for persons it depends on the ShowRCICO setting.
    /// </summary>
    public bool ShowIco => IsInstitution || _setting.ShowRCICO;

    public bool ShowDistributorCode => IsInstitution && _setting.ShowDistributorInstitutionCode;

    /// <summary>
    /// IdNo1_0010 is person-only, while the two _0012 fields depend only on their settings,
    /// whatever the type.
    /// </summary>
    public bool ShowIdNo1_0010 => IsPerson && _setting.ShowIDNO1_0010;

    public bool ShowIdNo1_0012 => _setting.ShowIDNO1_0012;

    public bool ShowIdNo2_0012 => _setting.ShowIDNO2_0012;

    public bool ShowIncludeInactiveAddresses => _setting.ShowIncludeInactiveAddresses;

    public bool ShowContactHours => AppSession.Instance.SystemInfo.Values.Show_ContactHours;

    public bool ShowMessages => _setting.ShowMessagesTab;

    public bool ShowVisits => !AppSession.Instance.IsUserInRole(SectionType.Activity, ActionType.View);

    /// <summary>
    /// Notes visibility follows the ViewNotes right of the section that matches the current type.
    /// </summary>
    public bool ShowNotes => AppSession.Instance.IsUserInRole(
        IsPerson ? SectionType.Person : SectionType.Institution, ActionType.ViewNotes);

    /// <summary>Field caption from the search configuration; the English text is the fallback.</summary>
    private string ConfigCaption(string key, string fallback)
    {
        // AppCulture[..2] takes the two-letter language prefix, e.g. "en" from "en-US". Any
        // failure is logged as a warning and the fallback is returned: a culture shorter than two
        // characters, a configuration that fails to load, or a lookup error. A missing field or a
        // null caption also gives the fallback.
        try
        {
            _personConfig ??= SearchConfigBO.GetMSConfig(SearchConfigVO.ConfigKey.Person,
                ClientWinCFG.AppCulture[..2]);
            return _personConfig.getFieldByKey(key)?.Caption ?? fallback;
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "Unable to read the caption of {Key}", key);
            return fallback;
        }
    }

    public string IdNo1_0010Label => ConfigCaption("PERSON_IDNO1", "IDNO 1");

    public string IdNo1_0012Label => ConfigCaption("INSTITUTION_IDNO1", "IDNO 1");

    public string IdNo2_0012Label => ConfigCaption("INSTITUTION_IDNO2", "IDNO 2");

    /// <summary>
    /// These properties change when the type changes but have no setters, so SetType must raise
    /// them explicitly. NameKey makes bindings re-read Name, which now points at the other field.
    /// </summary>
    private void RaiseType()
    {
        foreach (var property in new[]
                 {
                     nameof(TypesLabel), nameof(NameLabel), nameof(IcoLabel), nameof(ProfilesLabel),
                     nameof(ShowSpecializations), nameof(ShowIco), nameof(ShowDistributorCode),
                     nameof(ShowIdNo1_0010), nameof(ShowNotes), NameKey
                 })
        {
            this.RaisePropertyChanged(property);
        }
    }

    /// <summary>
    /// Routes to LastName or InstitutionName by type. Each keeps its value when the type switches,
    /// so switching back shows the earlier text again.
    /// </summary>
    public string Name
    {
        get => IsPerson ? LastName : InstitutionName;
        set
        {
            if (IsPerson)
            {
                LastName = value;
            }
            else
            {
                InstitutionName = value;
            }

            // The inner setters raise only LastName or InstitutionName, so Name's own notification
            // is raised here.
            this.RaisePropertyChanged(NameKey);
        }
    }

    public string FirstName
    {
        get => _firstName;
        set => this.RaiseAndSetIfChanged(ref _firstName, value);
    }

    public string LastName
    {
        get => _lastName;
        set => this.RaiseAndSetIfChanged(ref _lastName, value);
    }

    public string InstitutionName
    {
        get => _institutionName;
        set => this.RaiseAndSetIfChanged(ref _institutionName, value);
    }

    public string Street
    {
        get => _street;
        set => this.RaiseAndSetIfChanged(ref _street, value);
    }

    public string City
    {
        get => _city;
        set => this.RaiseAndSetIfChanged(ref _city, value);
    }

    public string Zip
    {
        get => _zip;
        set => this.RaiseAndSetIfChanged(ref _zip, value);
    }

    public string Ico
    {
        get => _ico;
        set => this.RaiseAndSetIfChanged(ref _ico, value);
    }

    public string DistributorCode
    {
        get => _distributorCode;
        set => this.RaiseAndSetIfChanged(ref _distributorCode, value);
    }

    public string IdNo1_0010
    {
        get => _idNo1_0010;
        set => this.RaiseAndSetIfChanged(ref _idNo1_0010, value);
    }

    public string IdNo1_0012
    {
        get => _idNo1_0012;
        set => this.RaiseAndSetIfChanged(ref _idNo1_0012, value);
    }

    public string IdNo2_0012
    {
        get => _idNo2_0012;
        set => this.RaiseAndSetIfChanged(ref _idNo2_0012, value);
    }

    public bool ShowAllAddresses
    {
        get => _showAllAddresses;
        set => this.RaiseAndSetIfChanged(ref _showAllAddresses, value);
    }

    public bool ChainProviderOnly
    {
        get => _chainProviderOnly;
        set => this.RaiseAndSetIfChanged(ref _chainProviderOnly, value);
    }

    public bool IncludeInactiveAddresses
    {
        get => _includeInactiveAddresses;
        set => this.RaiseAndSetIfChanged(ref _includeInactiveAddresses, value);
    }

    /// <summary>
    /// Collects non-blank address criteria in a fixed order. FirstName counts only for persons, and
    /// Ico and DistributorCode only while visible; the IdNo values count whether shown or not.
    /// Street "Main", City blank and Zip "123" give "Main, 123". It returns null rather than an
    /// empty string when nothing is set, which IsAddressDefault relies on.
    /// </summary>
    public string AddressSummary
    {
        get
        {
            var crits = new List<string>
                {
                    IsPerson ? FirstName : null, Street, City, Zip, ShowIco ? Ico : null,
                    ShowDistributorCode ? DistributorCode : null, IdNo1_0010, IdNo1_0012, IdNo2_0012
                }
                .Where(v => !string.IsNullOrWhiteSpace(v)).ToList();
            return crits.Count > 0 ? string.Join(", ", crits) : null;
        }
    }

    /// <summary>
    /// Default means no address text and all three address options off.
    /// </summary>
    public bool IsAddressDefault => AddressSummary == null && !ShowAllAddresses && !ChainProviderOnly &&
                                    !IncludeInactiveAddresses;

    public ChecklistFilter Districts { get; }

    public ChecklistFilter Types { get; }

    public ChecklistFilter Specializations { get; }

    // specializations 2 and 3 are checked by default
    public bool Specialization2
    {
        get => _specialization2;
        set => this.RaiseAndSetIfChanged(ref _specialization2, value);
    }

    public bool Specialization3
    {
        get => _specialization3;
        set => this.RaiseAndSetIfChanged(ref _specialization3, value);
    }

    /// <summary>
    /// True exactly in the state ResetSpecializations restores: nothing checked and both the second
    /// and third specialization flags on.
    /// </summary>
    public bool IsSpecializationDefault => Specializations.IsEmpty && Specialization2 && Specialization3;

    /// <summary>
    /// Runs on the thread pool from LoadAsync. Each geo unit related to the data owner's person is
    /// resolved to its district; unresolved districts and duplicates are skipped. On an exception
    /// the error is logged and the districts gathered so far are returned, possibly unsorted.
    /// </summary>
    private static List<GeoUnitVO> ReadDistricts()
    {
        var districts = new List<GeoUnitVO>();
        try
        {
            // The foreach casts each element to BEGeoUnitVO explicitly.
            foreach (BEGeoUnitVO geoUnit in GeoUnitBO.getListForRelatedItem(AppSession.Instance.DataOwnerUser.Values.Person.Id))
            {
                var district = GeoUnitSL.Instance.getDistrictById(geoUnit.GeoUnit.Id);
                if (district != null && !districts.Contains(district))
                {
                    districts.Add(district);
                }
            }

            districts.Sort(new GeoUnitVO.GeoUnitSortComparer());
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Unable to load the districts of the user");
        }

        return districts;
    }

    // ---------------------------------------------------------------- Visits

    public DateRangeFilter VisitDate { get; }

    public UserFilter VisitedBy { get; }

    public ChecklistFilter ActivityTypes { get; }

    public bool ShowFrequency
    {
        get => _showFrequency;
        set => this.RaiseAndSetIfChanged(ref _showFrequency, value);
    }

    /// <summary>
    /// Turning NotVisited on clears both frequency conditions; turning it off leaves them as they
    /// are.
    /// </summary>
    public bool NotVisited
    {
        get => _notVisited;
        set
        {
            this.RaiseAndSetIfChanged(ref _notVisited, value);
            if (value)
            {
                Frequency1.Reset();
                Frequency2.Reset();
            }
        }
    }

    public FrequencyCondition Frequency1 { get; } = new();

    public FrequencyCondition Frequency2 { get; } = new();

    /// <summary>
    /// A new two-element array is built on each get.
    /// </summary>
    public IReadOnlyList<FrequencyCondition> FrequencyConditions => new[] { Frequency1, Frequency2 };

    /// <summary>"X op v (AND Y op v)" text.</summary>
    public string FrequencyCondition
    {
        // Joins only the non-null conditions, e.g. "X >= 3 AND Y < 5". With both null it is the
        // empty string, not null, which VisitCount's Length check relies on.
        get => string.Join(" AND ",
            new[] { Frequency1.Condition, Frequency2.Condition }.Where(c => c != null));
        // Both conditions are cleared first, so blank text or parts that fail to parse leave them
        // empty.
        set
        {
            Frequency1.Reset();
            Frequency2.Reset();
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            // Splits on the literal, case-sensitive "AND" and uses at most the first two parts;
            // the first fills Frequency1 and the second Frequency2.
            foreach (var (part, index) in value.Split(new[] { "AND" }, StringSplitOptions.None)
                         .Select((p, i) => (p, i)).Take(2))
            {
                // Each part is split on spaces. Only the operator and value tokens are passed on
                // and the leading token is ignored: " X >= 3 " gives Set(">=", "3"). A part with
                // fewer than three tokens leaves its condition reset.
                var tokens = part.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length >= 3)
                {
                    (index == 0 ? Frequency1 : Frequency2).Set(tokens[1], tokens[2]);
                }
            }
        }
    }

    public string VisitNote
    {
        get => _visitNote;
        set => this.RaiseAndSetIfChanged(ref _visitNote, value);
    }

    public bool FilterGreen
    {
        get => _filterGreen;
        set => this.RaiseAndSetIfChanged(ref _filterGreen, value);
    }

    public bool FilterBlue
    {
        get => _filterBlue;
        set => this.RaiseAndSetIfChanged(ref _filterBlue, value);
    }

    public bool FilterRed
    {
        get => _filterRed;
        set => this.RaiseAndSetIfChanged(ref _filterRed, value);
    }

    public bool FilterByProfile
    {
        get => _filterByProfile;
        set => this.RaiseAndSetIfChanged(ref _filterByProfile, value);
    }

    /// <summary>
    /// True if any of the three last-visit colour filters is on.
    /// </summary>
    public bool FilterByColor => FilterGreen || FilterBlue || FilterRed;

    /// <summary>
    /// Profile filtering is possible only when LoadLastVisitLevels found advanced level groups for
    /// the configured profile.
    /// </summary>
    public bool CanFilterByProfile => LastVisitProfileValues.Count > 0;

    /// <summary>Whether any last visit level (profile or ranges) is configured.</summary>
    public bool HasLastVisitLevels =>
        new[] { GreenRange, BlueRange, RedRange }.Any(r => !string.IsNullOrEmpty(r?.Text)) ||
        CanFilterByProfile;

    /// <summary>
    /// Called on the thread pool from LoadTypeDataAsync. It uses the LastVisitProfileId set by
    /// LoadLastVisitLevels and returns the profile's display name, or null when no id is set or the
    /// lookup fails.
    /// </summary>
    private string ReadLastVisitProfile()
    {
        if (!LastVisitProfileId.HasValue)
        {
            return null;
        }

        try
        {
            var profile = new DynFldItemBO(new DynFldItemVO(LastVisitProfileId.Value));
            profile.find();
            return profile.Values.DisplayName;
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "Unable to load the profile {Id} of the last visit levels", LastVisitProfileId);
            return null;
        }
    }

    public string FilterByProfileText { get; private set; }

    public Guid? LastVisitProfileId { get; private set; }

    public ChecklistFilter Messages { get; }

    public DateRangeFilter MessageDate { get; }

    public UserFilter MessageUsers { get; }

    public LastVisitRange GreenRange { get; private set; }

    public LastVisitRange BlueRange { get; private set; }

    public LastVisitRange RedRange { get; private set; }

    /// <summary>
    /// Rebuilds the green, blue and red range captions and the profile values for the current type;
    /// SetType calls it on every type switch.
    /// </summary>
    private void LoadLastVisitLevels()
    {
        // The advanced levels' CustomerType is compared after ToUpper, so "Person" and "PERSON"
        // both match.
        var type = IsPerson ? "PERSON" : "INSTITUTION";
        var advanced = _searchSettings.AdvancedLastVisitLevels
            .Where(l => l.CustomerType.ToUpper() == type).ToList();
        LastVisitProfileId = IsPerson
            ? _searchSettings.ProfileIdForAdvancedLastVisitLevelPerson
            : _searchSettings.ProfileIdForAdvancedLastVisitLevelInstitution;
        // Advanced captions are used only when a profile id is configured for the type and at
        // least one advanced level exists for it.
        var useAdvanced = LastVisitProfileId.HasValue && advanced.Count > 0;
        // Builds the caption of category 0, 1 or 2. A level reads "To - From" with ∞ for a missing
        // bound: To 30 and no From gives "30 - ∞". Advanced text joins one "group: To - From" per
        // level with spaces, e.g. "A: 30 - 10 B: 60 - 20".
        string RangeText(int category)
        {
            // plain levels: "<to> - <from>"; advanced: "<profile value>: <to> - <from>" per value
            string LevelText(LastVisitLevel l) => $"{l.To?.ToString() ?? "∞"} - {l.From?.ToString() ?? "∞"}";
            string Plain()
            {
                var level = _searchSettings.LastVisitLevels.FirstOrDefault(l => l.Category == category);
                return level == null ? null : LevelText(level);
            }

            string Advanced() => string.Join(" ",
                advanced.Where(l => l.Category == category)
                    .Select(l => $"{l.LastVisitGroup}: {LevelText(l)}"));

            var text = useAdvanced ? Advanced() : Plain();
            // If the advanced text for a category is blank, the plain level is used instead. A
            // blank plain text gives null, which HasLastVisitLevels treats as not configured.
            return string.IsNullOrWhiteSpace(text) ? (useAdvanced ? Plain() : null) : text;
        }

        // Categories 0, 1 and 2 map to green, blue and red, each with its configured colour.
        GreenRange = new LastVisitRange(_searchSettings.Category0Color, RangeText(0));
        BlueRange = new LastVisitRange(_searchSettings.Category1Color, RangeText(1));
        RedRange = new LastVisitRange(_searchSettings.Category2Color, RangeText(2));

        // Clearing also drops any checked profile values. The distinct advanced group names become
        // the new choices only when a profile id is set.
        LastVisitProfileValues.Clear();
        if (LastVisitProfileId.HasValue)
        {
            foreach (var value in advanced.Select(l => l.LastVisitGroup).Distinct())
            {
                LastVisitProfileValues.Add(new TextChoice(value));
            }
        }

        foreach (var property in new[]
                 {
                     nameof(GreenRange), nameof(BlueRange), nameof(RedRange), nameof(CanFilterByProfile),
                     nameof(HasLastVisitLevels)
                 })
        {
            this.RaisePropertyChanged(property);
        }
    }

    public ObservableCollection<TextChoice> LastVisitProfileValues { get; } = new();

    // ----------------------------------------------------------------
    // Profiles tab

    public bool ProfilesTogether
    {
        get => _profilesTogether;
        set => this.RaiseAndSetIfChanged(ref _profilesTogether, value);
    }

    public string ProfileNote
    {
        get => _profileNote;
        set => this.RaiseAndSetIfChanged(ref _profileNote, value);
    }

    public ObservableCollection<ItemValueRelation> ProfileConditions { get; } = new();

    /// <summary>Opens the search condition dialog to add a profile condition.</summary>
    public ReactiveCommand<Unit, Unit> AddProfileCommand { get; }

    public ReactiveCommand<ItemValueRelation, Unit> RemoveProfileCommand { get; }

    /// <summary>
    /// A fresh token is issued per request and the handler is attached to the shared GuiRequestor
    /// before the dialog is demanded. An empty PersonVO or InstitutionVO tells the dialog which
    /// kind of profile to offer.
    /// </summary>
    private void AddProfile()
    {
        _profileSelector.NewToken();
        GuiRequestor.Instance.OnDialogCompletedMessageHandler += _profileSelector.EventHandler;
        GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ProfileSelectorFRM,
            true, IsPerson ? (object)new PersonVO() : new InstitutionVO(),
            true, true, true,
            _profileSelector.Token);
    }

    /// <summary>
    /// GuiRequestor raises completions for all dialogs on one event, so only the one carrying this
    /// listener's current token is handled.
    /// </summary>
    private void ProfileSelector_DialogCompleted(object sender,
        GuiRequestor.DialogCompletedEventArgs e)
    {
        if (e.Token == null || _profileSelector.Token == null || !e.Token.Equals(_profileSelector.Token))
        {
            return;
        }

        // The handler is detached before the result is checked, so cancelled dialogs detach it
        // too.
        GuiRequestor.Instance.OnDialogCompletedMessageHandler -= _profileSelector.EventHandler;
        if (e.DialogResult != DialogResult.OK)
        {
            return;
        }

        // Parameter 0 is the chosen profile item and parameter 2 its relation. A null value
        // becomes "".
        var itemVO = (DynFldItemVO)e.Parameters[0];
        ProfileConditions.Add(new ItemValueRelation(itemVO)
        {
            Value = itemVO.GetValue(null)?.ToString() ?? "",
            Relation = e.Parameters[2].ToString()
        });
        RaiseCounts();
        this.RaisePropertyChanged(nameof(ProfileConditions));
    }

    /// <summary>
    /// Removing a condition that is not in the list changes nothing, but the counts and the
    /// notification are still raised.
    /// </summary>
    private void RemoveProfile(ItemValueRelation condition)
    {
        ProfileConditions.Remove(condition);
        RaiseCounts();
        this.RaisePropertyChanged(nameof(ProfileConditions));
    }

    // ----------------------------------------------------------------
    // Contact Hours tab

    public IReadOnlyList<ContactHoursDay> ContactHours { get; }

    /// <summary>
    /// Built once per type, with texts resolved when the class is first used; the order is Any,
    /// Morning, Afternoon, Day.
    /// </summary>
    public static IReadOnlyList<ContactHoursOption> ContactHoursOptions { get; } = new[]
    {
        new ContactHoursOption(ContactHoursChoice.Any, Strings.MainSearch_AnyTime),
        new ContactHoursOption(ContactHoursChoice.Morning, SharedStringsHelper.Text("tabMorning", "AM")),
        new ContactHoursOption(ContactHoursChoice.Afternoon, SharedStringsHelper.Text("tabAfternoon", "PM")),
        new ContactHoursOption(ContactHoursChoice.Day, SharedStringsHelper.Text("tabDay", "Day"))
    };

    // ----------------------------------------------------------------
    // Target Group tab

    public ChecklistFilter BusinessUnits { get; }

    public bool OnlyTargeted
    {
        get => _onlyTargeted;
        set => this.RaiseAndSetIfChanged(ref _onlyTargeted, value);
    }

    public bool ShowAlsoInactive
    {
        get => _showAlsoInactive;
        set => this.RaiseAndSetIfChanged(ref _showAlsoInactive, value);
    }

    // ----------------------------------------------------------------
    // Messages tab

    public bool FilterByMessages
    {
        get => _filterByMessages;
        set => this.RaiseAndSetIfChanged(ref _filterByMessages, value);
    }

    public bool UnreadMessages
    {
        get => _unreadMessages;
        set => this.RaiseAndSetIfChanged(ref _unreadMessages, value);
    }

    public bool ReadMessages
    {
        get => _readMessages;
        set => this.RaiseAndSetIfChanged(ref _readMessages, value);
    }

    public bool InfoMessages
    {
        get => _infoMessages;
        set => this.RaiseAndSetIfChanged(ref _infoMessages, value);
    }

    public bool WithButtonsMessages
    {
        get => _withButtonsMessages;
        set => this.RaiseAndSetIfChanged(ref _withButtonsMessages, value);
    }

    /// <summary>
    /// Runs on the thread pool from LoadTypeDataAsync with the type captured before the await.
    /// Returns an empty list when the messages tab is hidden or the service call fails, and
    /// otherwise the messages sorted by title.
    /// </summary>
    private List<MessageDto> ReadCustomerMessages(bool isPerson)
    {
        if (!ShowMessages)
        {
            return new List<MessageDto>();
        }

        try
        {
            var announcements = Locator.Get<IAnnouncementService>("AnnouncementService");
            // Messages are requested for the data owner's person, valid today, with the session's
            // tag filter and the customer kind "person" or "institution".
            var messages = announcements.GetCustomerMessages(AppSession.Instance.DataOwnerUser.Values.Person.Id,
                DateTime.Today, AppSession.Instance.FilterByTag, isPerson ? "person" : "institution");
            return messages.OrderBy(m => m.Title).ToList();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Unable to load the messages");
            return new List<MessageDto>();
        }
    }

    // ----------------------------------------------------------------
    // Advanced tab

    public bool ShowAreaColumns
    {
        get => _showAreaColumns;
        set
        {
            this.RaiseAndSetIfChanged(ref _showAreaColumns, value);
            // Every set re-applies the selection, even when the value is unchanged. Turning on
            // selects the first org unit, which is null while OrgUnits is still empty; turning off
            // clears it.
            SelectedOrgUnit = value ? OrgUnits.FirstOrDefault() : null;
        }
    }

    public OrgUnitVO SelectedOrgUnit
    {
        get => _selectedOrgUnit;
        set => this.RaiseAndSetIfChanged(ref _selectedOrgUnit, value);
    }

    /// <summary>
    /// The selection is stored in searches as a position in OrgUnits, -1 meaning none, so restoring
    /// it depends on OrgUnits having the same order.
    /// </summary>
    private int OrgUnitIndex =>
        SelectedOrgUnit == null ? -1 : OrgUnits.ToList().IndexOf(SelectedOrgUnit);

    /// <summary>
    /// Empty until LoadAsync has run.
    /// </summary>
    public IReadOnlyList<OrgUnitVO> OrgUnits { get; private set; } = Array.Empty<OrgUnitVO>();

    // ----------------------------------------------------------------
    // Collapsed header summaries

    public int VisitCount => (VisitDate.IsDefault ? 0 : 1) + (VisitedBy.IsDefault ? 0 : 1) +
                             (ActivityTypes.IsEmpty ? 0 : 1) +
                             (ShowFrequency || NotVisited || FrequencyCondition.Length > 0 ? 1 : 0) +
                             (FilterByColor || FilterByProfile ? 1 : 0) +
                             (string.IsNullOrEmpty(VisitNote) ? 0 : 1);

    /// <summary>
    /// One per profile condition plus one for a note: three conditions and a note give 4.
    /// </summary>
    public int ProfileCount => ProfileConditions.Count + (string.IsNullOrEmpty(ProfileNote) ? 0 : 1);

    /// <summary>
    /// Each of four groups adds at most one: contact hours, targeting, messages and area columns,
    /// so the value ranges from 0 to 4.
    /// </summary>
    public int AdvancedCount => (ContactHours.Any(d => d.Choice != ContactHoursChoice.Any) ? 1 : 0) +
                                (BusinessUnits.IsEmpty && !OnlyTargeted && !ShowAlsoInactive ? 0 : 1) +
                                (FilterByMessages || UnreadMessages || ReadMessages || InfoMessages ||
                                 WithButtonsMessages || !Messages.IsEmpty || !MessageDate.IsDefault ||
                                 !MessageUsers.IsDefault
                                    ? 1
                                    : 0) +
                                (ShowAreaColumns ? 1 : 0);

    /// <summary>
    /// The counts and summaries are computed properties with no setters, so their notifications are
    /// raised here. This runs after each guarded bulk operation and from the throttled
    /// FilterChanged subscription.
    /// </summary>
    private void RaiseCounts()
    {
        foreach (var property in new[]
                 {
                     nameof(VisitCount), nameof(ProfileCount), nameof(AdvancedCount), nameof(AddressSummary),
                     nameof(IsAddressDefault), nameof(IsSpecializationDefault), nameof(FilterByColor)
                 })
        {
            this.RaisePropertyChanged(property);
        }
    }

    // ----------------------------------------------------------------
    // Reset (one per filter group)

    public ReactiveCommand<string, Unit> ResetFilterCommand { get; }

    /// <summary>
    /// Raised only by the per-group reset, after the counts; ResetAll does not raise it.
    /// </summary>
    public event EventHandler FilterReset;

    /// <summary>Resets only the given filter group.</summary>
    private void ResetFilter(string key)
    {
        // An unknown key matches no case and resets nothing, yet the counts and FilterReset are
        // still raised.
        _loading++;
        try
        {
            switch (key)
            {
                case NameKey:
                    ResetName();
                    break;
                case DistrictsKey:
                    Districts.Reset();
                    break;
                case TypesKey:
                    Types.Reset();
                    break;
                case SpecializationsKey:
                    ResetSpecializations();
                    break;
                case VisitsKey:
                    ResetVisits();
                    break;
                case ProfilesKey:
                    ResetProfiles();
                    break;
                case AdvancedKey:
                    ResetAdvanced();
                    break;
            }
        }
        finally
        {
            _loading--;
        }

        RaiseCounts();
        FilterReset?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Resets all filters to their defaults.</summary>
    public void ResetAll()
    {
        // The guard keeps the many single setter changes from feeding FilterChanged; the counts
        // are raised once afterwards.
        _loading++;
        try
        {
            ResetName();
            // Name = null routes to LastName or InstitutionName by the current type and raises
            // NameKey.
            Name = null;
            Districts.Reset();
            Types.Reset();
            ResetSpecializations();
            ResetVisits();
            ResetProfiles();
            ResetAdvanced();
        }
        finally
        {
            _loading--;
        }

        RaiseCounts();
    }

    /// <summary>
    /// Chained assignments run through every setter, so each property raises its own change.
    /// NameKey is raised because Name has no backing field of its own.
    /// </summary>
    private void ResetName()
    {
        FirstName = LastName = InstitutionName = Street = City = Zip = Ico = DistributorCode = null;
        IdNo1_0010 = IdNo1_0012 = IdNo2_0012 = null;
        ShowAllAddresses = ChainProviderOnly = IncludeInactiveAddresses = false;
        this.RaisePropertyChanged(NameKey);
    }

    private void ResetSpecializations()
    {
        Specializations.Reset();
        Specialization2 = Specialization3 = true;
    }

    /// <summary>
    /// NotVisited = false does not touch the frequency conditions, so they are reset explicitly.
    /// Profile value choices are unchecked but kept in the list.
    /// </summary>
    private void ResetVisits()
    {
        VisitDate.Reset();
        VisitedBy.Reset();
        ActivityTypes.Reset();
        ShowFrequency = NotVisited = false;
        Frequency1.Reset();
        Frequency2.Reset();
        VisitNote = null;
        FilterRed = FilterBlue = FilterGreen = FilterByProfile = false;
        foreach (var choice in LastVisitProfileValues)
        {
            choice.IsChecked = false;
        }
    }

    private void ResetProfiles()
    {
        ProfileConditions.Clear();
        ProfilesTogether = true;
        ProfileNote = null;
    }

    /// <summary>
    /// Setting ShowAreaColumns to false also clears SelectedOrgUnit through its setter.
    /// </summary>
    private void ResetAdvanced()
    {
        foreach (var day in ContactHours)
        {
            day.Choice = ContactHoursChoice.Any;
        }

        BusinessUnits.Reset();
        OnlyTargeted = ShowAlsoInactive = false;
        ResetMessages();
        ShowAreaColumns = false;
    }

    private void ResetMessages()
    {
        FilterByMessages = UnreadMessages = ReadMessages = InfoMessages = WithButtonsMessages = false;
        Messages.Reset();
        MessageDate.Reset();
        MessageUsers.Reset();
    }

    // ----------------------------------------------------------------
    // Build the search VOs

    private static string Text(string value) => value ?? "";

    /// <summary>
    /// With nothing checked, a copy of all user districts is used, so a person search stays limited
    /// to the user's districts. The institution search sends an empty list instead.
    /// </summary>
    private List<GeoUnitVO> SelectedDistricts => Districts.IsEmpty
        ? _userDistricts.ToList()
        : Districts.GetChecked<GeoUnitVO>();

    /// <summary>
    /// Days left on Any are omitted. Morning maps to 4:30–12:00, Afternoon to 12:00–23:00 and Day
    /// to 4:30–23:00; only the time of day matters.
    /// </summary>
    private List<ContactHoursDayDetailsVO> SelectedContactHours()
    {
        var morningStart = new DateTime(1900, 1, 1, 4, 30, 0);
        var noon = new DateTime(1900, 1, 1, 12, 0, 0);
        var eveningEnd = new DateTime(1900, 1, 1, 23, 0, 0);
        return ContactHours.Where(d => d.Choice != ContactHoursChoice.Any).Select(d =>
            new ContactHoursDayDetailsVO
            {
                DayNo = d.DayNo,
                TimeFrom = d.Choice == ContactHoursChoice.Afternoon ? noon : morningStart,
                TimeTo = d.Choice == ContactHoursChoice.Morning ? noon : eveningEnd
            }).ToList();
    }

    /// <summary>
    /// The inverse of SelectedContactHours. All days start as Any, stored days with an unknown
    /// DayNo are skipped, and null input leaves every day on Any.
    /// </summary>
    private void LoadContactHours(IEnumerable<ContactHoursDayDetailsVO> hours)
    {
        foreach (var day in ContactHours)
        {
            day.Choice = ContactHoursChoice.Any;
        }

        foreach (var hour in hours ?? Array.Empty<ContactHoursDayDetailsVO>())
        {
            var day = ContactHours.FirstOrDefault(d => d.DayNo == hour.DayNo);
            if (day is null)
            {
                continue;
            }

            // A start before noon marks the morning and an end after noon marks the afternoon.
            // 4:30–12:00 gives Morning, because 12:00 is not after noon; 12:00–23:00 gives
            // Afternoon; 4:30–23:00 gives Day; anything starting at or after noon gives Afternoon.
            var from = hour.TimeFrom.TimeOfDay < TimeSpan.FromHours(12);
            var to = hour.TimeTo.TimeOfDay > TimeSpan.FromHours(12);
            day.Choice = from && to ? ContactHoursChoice.Day :
                from ? ContactHoursChoice.Morning :
                ContactHoursChoice.Afternoon;
        }
    }

    /// <summary>
    /// Null texts become "" through Text. The zip is trimmed and all spaces removed, so " 123 45 "
    /// becomes "12345".
    /// </summary>
    public PersonSearchWinClientVO ToPersonSearch() => new()
    {
        FirstName = Text(FirstName),
        LastName = Text(LastName),
        AddressLine1 = Text(Street),
        City = Text(City),
        Zip = Text(Zip).Trim().Replace(" ", ""),
        Districts = SelectedDistricts,
        PersonTypes = Types.GetChecked<PersonTypeVO>(),
        SearchAlsoSpec2 = Specialization2,
        SearchAlsoSpec3 = Specialization3,
        Specializations = Specializations.GetChecked<SpecializationVO>(),
        ShowOrgUnit = ShowAreaColumns,
        OrgUnitIndex = OrgUnitIndex,
        ShowAllAddresses = ShowAllAddresses,
        IdNo1_0010 = Text(IdNo1_0010),
        IdNo1_0012 = Text(IdNo1_0012),
        IdNo2_0012 = Text(IdNo2_0012),
        IncludeInactiveAdresses = IncludeInactiveAddresses,
        ContactHours = SelectedContactHours(),
        RC_ICO = Text(Ico)
    };

    /// <summary>
    /// Returned as the base type but built as the WinClient subtype, which LoadBase's
    /// InstitutionSearchVO case accepts. Districts are sent as an empty list both when none and
    /// when all are checked.
    /// </summary>
    public InstitutionSearchVO ToInstitutionSearch() => new InstitutionSearchWinClientVO
    {
        InstitutionName = Text(InstitutionName),
        AddressLine1 = Text(Street),
        City = Text(City),
        Zip = Text(Zip).Trim().Replace(" ", ""),
        Districts = Districts.IsEmpty || Districts.AreAllChecked ? new List<GeoUnitVO>() : Districts.GetChecked<GeoUnitVO>(),
        InstitutionTypes = Types.GetChecked<InstitutionTypeVO>(),
        ContactHours = SelectedContactHours(),
        ShowOrgUnit = ShowAreaColumns,
        OrgUnitIndex = OrgUnitIndex,
        ShowChainProviderOnly = ChainProviderOnly,
        ICO = Text(Ico),
        DistributorInstitutionCode = Text(DistributorCode),
        IdNo1_0012 = Text(IdNo1_0012),
        IdNo2_0012 = Text(IdNo2_0012),
        IncludeInactiveAdresses = IncludeInactiveAddresses
    };

    /// <summary>
    /// The inactive-user flags come from the caller, and UseDateTimeCondition is always true. Of
    /// the profile values, only the names of the checked choices are sent.
    /// </summary>
    public VisitSearchVO ToVisitSearch(bool showInactiveUsers, bool showInactiveOrgUnits) => new()
    {
        Note = Text(VisitNote),
        VisitedBy = VisitedBy.Users.ToList(),
        VisitedByOrgUnits = VisitedBy.OrgUnits.ToList(),
        SearchLastVisitName = VisitedBy.ShowColumn,
        From = VisitDate.From,
        To = VisitDate.To,
        SearchLastVisitDate = VisitDate.ShowColumn,
        SearchFrequencyCount = ShowFrequency,
        SearchNotVisited = NotVisited,
        FreqConditionText = FrequencyCondition,
        UseDateTimeCondition = true,
        ShowInactiveUsers = showInactiveUsers,
        ShowInactiveOrgUnits = showInactiveOrgUnits,
        FilterRedDaysFromLastVisit = FilterRed,
        FilterBlueDaysFromLastVisit = FilterBlue,
        FilterGreenDaysFromLastVisit = FilterGreen,
        FilterByProfileFromAdvancedLastVisit = FilterByProfile,
        FilterByProfileIdFromAdvancedLastVisit = LastVisitProfileId,
        FilterByProfileValuesFromAdvancedLastVisit = LastVisitProfileValues
            .Where(v => v.IsChecked).Select(v => v.Name).ToList(),
        ActivityTypes = ActivityTypes.GetChecked<ActivityTypeVO>()
    };

    public ProfileSearchVO ToProfileSearch() => new()
    {
        ItemValueRelationVOs = ProfileConditions.ToList(),
        ProfilesConditionsApplyTogether = ProfilesTogether,
        Note = Text(ProfileNote)
    };

    /// <summary>
    /// A missing target group becomes Guid.Empty; owners must not be null because it is copied with
    /// ToList.
    /// </summary>
    public TargetSearchVO ToTargetSearch(DynFldItemVO targetGroup,
        IReadOnlyCollection<TargetSearchVO.TGOwnerInfo> owners) => new()
    {
        OnlyTargeted = OnlyTargeted,
        ShowAlsoInactive = ShowAlsoInactive,
        CycleTarget = targetGroup?.Id ?? Guid.Empty,
        TargetedBU = BusinessUnits.GetChecked<OrgUnitVO>(),
        TGOwners = owners.ToList()
    };

    public MessageSearchVO ToMessageSearch() => new()
    {
        FilterByMessages = FilterByMessages,
        UnreadMessages = UnreadMessages,
        InfoMessages = InfoMessages,
        ReadMessages = ReadMessages,
        WithButtonsMessages = WithButtonsMessages,
        SearchMessages = Messages.GetChecked<MessageDto>(),
        MessageDateFrom = MessageDate.DateFrom,
        MessageDateTo = MessageDate.DateTo,
        MessageResultUsers = MessageUsers.Users.ToList()
    };

    /// <summary>
    /// The base search follows the current type. The visit and target searches come from the caller
    /// because building them needs arguments this object does not hold.
    /// </summary>
    public void Fill(SearchUserFilter filter, VisitSearchVO visitSearch, TargetSearchVO targetSearch)
    {
        filter.BaseUserSearch = IsPerson ? ToPersonSearch() : ToInstitutionSearch();
        filter.ProfileSearch = ToProfileSearch();
        filter.VisitSearch = visitSearch;
        filter.TargetSearch = targetSearch;
        filter.MessageSearch = ToMessageSearch();
    }

    // ----------------------------------------------------------------
    // Repopulate from a saved search filter

    public void Load(SearchUserFilter filter)
    {
        // This guard wraps the one inside ResetAll, so the counter reaches two and nothing reaches
        // FilterChanged until both have ended.
        _loading++;
        try
        {
            // Resetting first makes every group absent from the filter end at its default. Load
            // does not change IsPerson; the base search's runtime type only decides which fields
            // are filled.
            ResetAll();
            LoadBase(filter.BaseUserSearch);
            LoadVisits(filter.VisitSearch);
            // Null sections are skipped. The saved condition objects themselves are added to
            // ProfileConditions.
            if (filter.ProfileSearch is { } profiles)
            {
                foreach (var condition in profiles.ItemValueRelationVOs)
                {
                    ProfileConditions.Add(condition);
                }

                ProfilesTogether = profiles.ProfilesConditionsApplyTogether;
                ProfileNote = profiles.Note;
            }

            if (filter.TargetSearch is { } target)
            {
                BusinessUnits.SetChecked(target.TargetedBU, o => o.Id);
                OnlyTargeted = target.OnlyTargeted;
                ShowAlsoInactive = target.ShowAlsoInactive;
            }

            if (filter.MessageSearch is { } messages)
            {
                FilterByMessages = messages.FilterByMessages;
                UnreadMessages = messages.UnreadMessages;
                InfoMessages = messages.InfoMessages;
                ReadMessages = messages.ReadMessages;
                WithButtonsMessages = messages.WithButtonsMessages;
                Messages.SetChecked(messages.SearchMessages, m => m.Id);
                MessageDate.Set(messages.MessageDateFrom, messages.MessageDateTo);
                MessageUsers.SetUsers(messages.MessageResultUsers);
            }
        }
        finally
        {
            _loading--;
        }

        RaiseCounts();
    }

    /// <summary>
    /// Districts are checked only when the saved list is non-empty, so an empty list leaves the
    /// reset state. Contact hours are restored for both kinds of search.
    /// </summary>
    private void LoadBase(BaseUserSearchVO search)
    {
        if (search == null)
        {
            return;
        }

        if (search.Districts.Count > 0)
        {
            Districts.SetChecked(search.Districts, g => g.Id);
        }

        LoadContactHours(search.ContactHours);
        // Dispatches on the runtime type. Person searches restore specializations and all three
        // IdNo fields; institution searches restore the distributor code and chain-provider flag.
        switch (search)
        {
            case PersonSearchWinClientVO person:
                FirstName = person.FirstName;
                LastName = person.LastName;
                Street = person.AddressLine1;
                City = person.City;
                Zip = person.Zip;
                Ico = person.RC_ICO;
                Specialization2 = person.SearchAlsoSpec2;
                Specialization3 = person.SearchAlsoSpec3;
                Specializations.SetChecked(person.Specializations, s => s.Id);
                Types.SetChecked(person.PersonTypes, t => t.Id);
                ShowAllAddresses = person.ShowAllAddresses;
                IdNo1_0010 = person.IdNo1_0010;
                IdNo1_0012 = person.IdNo1_0012;
                IdNo2_0012 = person.IdNo2_0012;
                IncludeInactiveAddresses = person.IncludeInactiveAdresses;
                LoadOrgUnit(person.ShowOrgUnit, person.OrgUnitIndex);
                break;
            case InstitutionSearchVO institution:
                InstitutionName = institution.InstitutionName;
                Street = institution.AddressLine1;
                City = institution.City;
                Zip = institution.Zip;
                Ico = institution.ICO;
                DistributorCode = institution.DistributorInstitutionCode;
                Types.SetChecked(institution.InstitutionTypes, t => t.Id);
                ChainProviderOnly = institution.ShowChainProviderOnly;
                IdNo1_0012 = institution.IdNo1_0012;
                IdNo2_0012 = institution.IdNo2_0012;
                IncludeInactiveAddresses = institution.IncludeInactiveAdresses;
                LoadOrgUnit(institution.ShowOrgUnit, institution.OrgUnitIndex);
                break;
        }

        this.RaisePropertyChanged(NameKey);
    }

    /// <summary>
    /// ShowAreaColumns must be set first, because its setter selects the first org unit. A valid
    /// saved index then overrides that. An out-of-range index, e.g. 5 with three org units, keeps
    /// the first one.
    /// </summary>
    private void LoadOrgUnit(bool show, int index)
    {
        ShowAreaColumns = show;
        if (show && index >= 0 && index < OrgUnits.Count)
        {
            SelectedOrgUnit = OrgUnits[index];
        }
    }

    private void LoadVisits(VisitSearchVO visits)
    {
        if (visits == null)
        {
            return;
        }

        VisitDate.Set(visits.From, visits.To);
        // ShowColumn is only ever set to true here; a false saved value keeps whatever the reset
        // left.
        if (visits.SearchLastVisitDate)
        {
            VisitDate.ShowColumn = true;
        }

        VisitedBy.SetUsers(visits.VisitedBy);
        // Each saved org unit is passed as o.Clone(), not as the instance held by the filter; a
        // null list is passed on as null.
        VisitedBy.SetOrgUnits(visits.VisitedByOrgUnits?.Select(o => o.Clone()).ToList());
        VisitedBy.ShowColumn = visits.SearchLastVisitName;
        VisitedBy.ShowInactiveUsers = visits.ShowInactiveUsers;
        VisitedBy.ShowInactiveOrgUnits = visits.ShowInactiveOrgUnits;
        ShowFrequency = visits.SearchFrequencyCount;
        // NotVisited is assigned before FrequencyCondition because turning it on resets both
        // conditions; in this order the saved condition text survives.
        NotVisited = visits.SearchNotVisited;
        FrequencyCondition = visits.FreqConditionText;
        VisitNote = visits.Note;
        FilterRed = visits.FilterRedDaysFromLastVisit;
        FilterBlue = visits.FilterBlueDaysFromLastVisit;
        FilterGreen = visits.FilterGreenDaysFromLastVisit;
        FilterByProfile = visits.FilterByProfileFromAdvancedLastVisit;
        // A choice is checked only if its name is among the saved values; a null saved list
        // unchecks all.
        foreach (var choice in LastVisitProfileValues)
        {
            choice.IsChecked = visits.FilterByProfileValuesFromAdvancedLastVisit?.Contains(choice.Name) ==
                               true;
        }

        // Saved activity types of the other kind are dropped by IsVisitType before checking.
        ActivityTypes.SetChecked(visits.ActivityTypes.Where(IsVisitType), a => a.Id);
    }
}
