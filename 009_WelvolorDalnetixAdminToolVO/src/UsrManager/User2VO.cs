using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Activities;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.Institutions;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;
using Welvolor.Dalnetix.AdminTool.VO.Tag;
using Welvolor.Dalnetix.AdminTool.VO.Tracking;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager;

/// <summary>
/// Value record for one user of the tool. Synchronization matches records by Id, and requests name
/// the record by UserName. Every list property creates an empty list on first read, so callers
/// never see null from a list getter.
/// </summary>
[Serializable]
[SynchronizationIdAttribute("Id")]
[RequestNameProperty("UserName")]
[EntityLocalizableKey("User")]
public class User2VO : BEVO
{
    #region Construct

    public User2VO()
    {
        // A new user always gets a fresh Id, so two users made with this constructor never share
        // one.
        Id = Guid.NewGuid();
        Person = new PersonVO();
        LoginName = string.Empty;
        UserName = string.Empty;
    }
    /// <summary>
    /// Use this when the Id must match an existing record, for example when Clone points a copied
    /// car back at its new owner.
    /// </summary>
    public User2VO(Guid pId)
    {
        Id = pId;
        Person = new PersonVO();
        LoginName = string.Empty;
        UserName = string.Empty;
    }
    #endregion
    #region Properties
    /// <summary>
    /// Current user Name
    /// </summary>
    [SynchronizationAttribute]
    public string UserName
    {
        // Function resonsible for extracting real name from the Person object
        get { return Person != null ? Person.getAutoUserName() : string.Empty; }
        // The setter discards its value on purpose. UserName is always derived from Person, so
        // assigning it, as Clone does, changes nothing.
        set { }
    }

    /// <summary>
    /// This is null when there is no Person. Callers cannot tell that apart from a person whose
    /// type is unset.
    /// </summary>
    public Guid? PersonTypeId { get => Person == null ? null : Person.TypeId; }
    [SynchronizationAttribute]
    public string PersonTypeName { get; set; }
    /// <summary>
    /// Current user login name
    /// </summary>
    [SynchronizationAttribute]
    public string LoginName { get; set; }
    /// <summary>
    /// Current user domain name (if registered by Active directory)
    /// </summary>
    [SynchronizationAttribute]
    public string DomainName { get; set; }
    /// <summary>
    /// User phone number
    /// </summary>
    [SynchronizationAttribute]
    public string Phone { get; set; }
    /// <summary>
    /// Main person relation if Identity is asociated to person
    /// </summary>
    [ChildSynchronization]
    public PersonVO Person { get; set; }
    /// <summary>
    /// ID of the user that is associated with the person. In case it is not set returns NUll
    /// </summary>
    public Guid? PersonId { get => Person != null ? Person.Id : null; }
    /// <summary>
    /// User's sexand name variant, something like - Mr. John Doe instead just - John Doe
    /// </summary>
    public string PersonSortname { get => Person != null ? Person.SortName : string.Empty; }
    /// <summary>
    /// Specialization ID of the user associated person, if person is null returns null value
    /// </summary>
    public Guid? PersonSpecializationId { get => Person != null && Person.Workplace != null ? Person.Workplace.Spec1Id : null; }
    /// <summary>
    /// GEO Unit ID of the CITY in which users workplace is located, if no workplace or address is set, returns null value
    /// </summary>
    public Guid? PersonWorkplaceGeoUnitId { get => Person != null && Person.Workplace != null && Person.Workplace.Address != null ? Person.Workplace.Address.GeoUnitId : null; }
    /// <summary>
    /// User password Hash. Usually generated on front-end or by a third-party login
    /// </summary>
    [SynchronizationAttribute]
    public string PasswordHash { get; set; }
    /// <summary>
    /// Valid uder Email
    /// </summary>
    [SynchronizationAttribute]
    public string Email { get; set; }
    /// <summary>
    /// Flag if valid user entered Email
    /// </summary>
    [Browsable(false)]
    public bool IsEmailValid
    {
        get
        {
            // A null Email counts as invalid. An empty string is split into one empty entry, so
            // the regex alone decides whether it passes.
            if (Email == null)
                return false;
            string[] registrationEmails = Email.Split(',');
            return registrationEmails.All(e => Regexes.Email().IsMatch(e));
        }
    }
    /// <summary>
    /// User global details holder
    /// </summary>
    [ChildSynchronization]
    public UserDetailsVO Details { get; set; }
    /// <summary>
    /// All user activities
    /// </summary>
    [ChildSynchronization]
    public List<Activity2VO> Activities
    {
        get
        {
            // The list is created on first read, so code that reads Activities and then adds to it
            // keeps its additions on this instance.
            return activities ??= new List<Activity2VO>();
        }
        set { activities = value; }
    }
    /// <summary>
    /// Holds information for last closed day of the daily report
    /// </summary>
    [ChildSynchronization]
    public AdminCloseDayVO AdminCloseDay { get; set; }
    /// <summary>
    /// User's first open day
    /// </summary>
    public DateTime FirstOpenDay { get => Details != null ? (Details.FirstOpenDate) : DateTime.MinValue; }
    /// <summary>
    // Gets or sets the cost center that owns this user
    /// </summary>
    [SynchronizationAttribute]
    public Guid CostCenterId { get; set; }
    /// <summary>
    /// Get or sets a list of cost center that this user can access
    /// </summary>
    [ChildSynchronization]
    public List<BERelationCCALLOCVO> AllocatedCostCenters
    {
        get
        {
            if (allocatedCostCenters == null)
                allocatedCostCenters = new List<BERelationCCALLOCVO>();
            return allocatedCostCenters;
        }
        set { allocatedCostCenters = value; }
    }
    /// <summary>
    /// Every dalnetix user have a list of settings
    /// </summary>
    [ChildSynchronization]
    public List<UserSettingVO> UserSettings
    {
        get
        {
            if (userSettings == null)
                userSettings = new List<UserSettingVO>();
            return userSettings;
        }
        set { userSettings = value; }
    }
    /// <summary>
    /// When need to assign custom user tags - was incorporated for labelling specific processes like registration form categorisation represented as Arrangements
    /// </summary>
    [ChildSynchronization]
    public List<UserTagVO> Tags
    {
        get
        {
            if (tags == null)
                tags = new List<UserTagVO>();
            return tags;
        }
        set { tags = value; }
    }
    /// <summary>
    /// All user milled medical centres
    /// </summary>
    [ChildSynchronization]
    public List<BEOrgUnitVO> OrgUnits
    {
        get
        {
            if (orgUnits == null)
                orgUnits = new List<BEOrgUnitVO>();
            return orgUnits;
        }
        set { orgUnits = value; }
    }
    /// <summary>
    /// For combobox display purposes - holds names of user allocated med centres
    /// </summary>
    public string OrgUnitsName
    {
        get
        {
            string str = string.Empty;
            // This throws if any entry's OrgUnit is null, because each entry's OrgUnit.Name is
            // read without a check.
            foreach (var institution in OrgUnits)
            {
                if (str.Length > 0)
                    str += ", ";
                // Repeated string concatenation is quadratic in the number of units. That is
                // acceptable only while a user has a few units.
                str += institution.OrgUnit.Name;
            }
            return str;
        }
    }
    /// <summary>
    /// User's allocated geo units
    /// If the list is empty or there is no workplace defined you can automatically deliver outside of the Geo unit 
    /// </summary>
    [ChildSynchronization]
    public List<BEGeoUnitVO> GeoUnits
    {
        get
        {
            if (geoUnits == null)
                geoUnits = new List<BEGeoUnitVO>();
            return geoUnits;
        }
        set { geoUnits = value; }
    }
    /// <summary>
    /// Manager relation of this user, usefull upon debtor bill filtering
    /// </summary>
    [ChildSynchronization]
    public BERelationREPMANAGERVO Manager { get; set; }
    /// <summary>
    /// For delivery purposes, in the past one single driver could only have on a single car allocated to him
    /// </summary>
    [ChildSynchronization]
    public List<DriverVO> Cars
    {
        get
        {
            if (cars == null)
                cars = new List<DriverVO>();
            return cars;
        }
        set { cars = value; }
    }
    /// <summary>
    /// Manages user syncing
    /// </summary>
    [ChildSynchronization]
    public CloneDataVO CloneData { get; set; }
    /// <summary>
    /// Read with Clone: the copy's warehouse is owned by the new user's Id unless Ids are kept.
    /// </summary>
    [ChildSynchronization]
    public WarehouseVO Warehouse { get; set; }
    /// <summary>
    /// Holds information for expiered password validity in LDAP sz.
    /// </summary>
    [ChildSynchronization]
    public PasswordExpiryVO Expiry { get; set; }
    /// <summary>
    /// Licenses copied without Ids are moved over to the new user's Id during Clone.
    /// </summary>
    [ChildSynchronization]
    public List<LicenseVO> Licenses
    {
        get
        {
            if (licenses == null)
                licenses = new List<LicenseVO>();

            return licenses;
        }
        set { licenses = value; }
    }
    /// <summary>
    /// Groups are not marked for synchronization. Clone always keeps the group Ids, because groups
    /// are shared rather than owned by the user.
    /// </summary>
    public List<ATGroupVO> Groups
    {
        get
        {
            if (groups == null)
                groups = new List<ATGroupVO>();
            return groups;
        }
        set { groups = value; }
    }
    /// <summary>
    /// Marks time when user got synced - this prop is used only from client side to check when user synced last time and then load fresh content to clone
    /// </summary>
    public DateTime? LastSynchronization { get; set; }

    #endregion

    #region Lists
    /// <summary>
    /// Every dalnetix user have a list of settings
    /// </summary>
    private List<UserSettingVO>? userSettings;
    /// <summary>
    /// This is protected rather than private, so derived types can set the list without going
    /// through the property.
    /// </summary>
    protected List<RoleManagement.ATGroupVO>? groups;
    /// <summary>
    /// When need to assign custom user tags - was incorporated for labelling specific processes like registration form categorisation represented as Arrangements
    /// </summary>
    private List<UserTagVO>? tags;
    /// <summary>
    /// Get or sets a list of cost center that this user can access
    /// </summary>
    private List<BERelationCCALLOCVO>? allocatedCostCenters;
    /// <summary>
    /// For delivery purposes, in the past one single driver could only have on a single car allocated to him
    /// </summary>
    private List<DriverVO>? cars;
    /// <summary>
    /// All user activities
    /// </summary>
    private List<Activity2VO>? activities;
    /// <summary>
    /// User's allocated geo units
    /// If the list is empty or there is no workplace defined you can automatically deliver outside of the Geo unit 
    /// </summary>
    private List<BEGeoUnitVO>? geoUnits;
    /// <summary>
    /// All user milled medical centres
    /// </summary>
    private List<BEOrgUnitVO>? orgUnits;
    private List<LicenseVO>? licenses;
    #endregion
    #region Method
    /// <summary>
    /// Clones current user properties to a new User2VO object
    /// </summary>
    /// <param name="pCloneId">Determens if any IDs for related objects will be cloned as well (saving process)</param>
    /// <returns>Cloned object</returns>
    public override AtVO Clone(bool pCloneId)
    {
        User2VO lNew = new User2VO();
        // Validity dates and Exists are carried over only for an identity-preserving copy. A copy
        // with new Ids starts from the defaults set by the constructor.
        if (pCloneId)
        {
            lNew.ValidFrom = ValidFrom;
            lNew.ValidTo = ValidTo;
            lNew.Exists = Exists;
        }
        if (pCloneId)
            lNew.Id = Id;
        // This has no effect because the UserName setter ignores its value. The copy gets its name
        // from its cloned Person.
        lNew.UserName = UserName;
        lNew.DomainName = DomainName;
        // Login, password hash and email are cleared when Ids are not kept. Without this, a
        // duplicated user would share the original's credentials.
        lNew.LoginName = pCloneId ? LoginName : string.Empty;
        lNew.PasswordHash = pCloneId ? PasswordHash : string.Empty;
        lNew.Email = pCloneId ? Email : string.Empty;
        lNew.Phone = Phone;
        foreach (DriverVO c in Cars)
        {
            // Cars are always cloned with Ids, then given either the original Id or a fresh one,
            // so the Id rule is the same as for the rest of the record.
            DriverVO copy = (DriverVO)c.Clone(true);
            copy.Id = pCloneId ? c.Id : Guid.NewGuid();
            // Each copied car points back at a stub user that holds only the new Id. This avoids a
            // reference cycle to the full copy.
            copy.User = new User2VO(lNew.Id);
            lNew.Cars.Add(copy);
        }
        if (pCloneId)
            lNew.CostCenterId = CostCenterId;
        // Person must be cloned before org units, geo units and Manager, which all read
        // lNew.Person.Id.
        if (Person != null)
            lNew.Person = (PersonVO)Person.Clone(pCloneId);
        foreach (UserSettingVO u in UserSettings)
            lNew.UserSettings.Add(u.Clone(pCloneId, lNew.Id));
        foreach (UserTagVO t in Tags)
            lNew.Tags.Add((UserTagVO)t.Clone(pCloneId));
        foreach (var c in AllocatedCostCenters)
        {
            BERelationCCALLOCVO lNewCC = (BERelationCCALLOCVO)c.Clone(pCloneId);
            if (!pCloneId)
                lNewCC.UserId = lNew.Id;
            lNew.AllocatedCostCenters.Add(lNewCC);
        }
        // This throws if Person was null and the user has org units, geo units or a manager,
        // because the constructor's PersonVO is replaced only when Person is non-null. In that
        // case the constructor's fresh PersonVO Id is used.
        foreach (BEOrgUnitVO u in OrgUnits)
            lNew.OrgUnits.Add(u.Clone(pCloneId, lNew.Person.Id));
        foreach (BEGeoUnitVO u in GeoUnits)
            lNew.GeoUnits.Add(u.Clone(pCloneId, lNew.Person.Id));
        foreach (Activity2VO u in Activities)
            lNew.Activities.Add(u.Clone());
        foreach (ATGroupVO atgroup in Groups)
            lNew.Groups.Add((ATGroupVO)atgroup.Clone(true));
        if (Manager != null)
            lNew.Manager = Manager.Clone(pCloneId, lNew.Person.Id);
        if (Details != null)
            lNew.Details = Details.Clone(pCloneId, lNew.Id);
        // CloneData records the source and target Ids. A link is created even when the source has
        // none, as long as the copy gets new Ids, so every fresh copy can be traced to its origin.
        if (CloneData != null)
            lNew.CloneData = CloneData.Clone(pCloneId, Id, lNew.Id);
        if (CloneData == null && !pCloneId)
            lNew.CloneData = new CloneDataVO(Id, lNew.Id);
        if (Warehouse != null)
            lNew.Warehouse = Warehouse.Clone(pCloneId, lNew.Id);
        if (Expiry != null)
            lNew.Expiry = Expiry.Clone(pCloneId, lNew.Id);
        if (AdminCloseDay != null)
            lNew.AdminCloseDay = (AdminCloseDayVO)AdminCloseDay.Clone(pCloneId);
        foreach (var x in Licenses)
        {
            var lLicense = (LicenseVO)x.Clone(pCloneId);
            // With new Ids, each license is moved over to the new user.
            if (!pCloneId)
                lLicense.UserId = lNew.Id;

            lNew.Licenses.Add(lLicense);
        }

        return lNew;
    }
    #endregion
}
