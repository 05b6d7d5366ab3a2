using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Institutions;

/// <summary>
/// Value record for an address. New addresses are active by default, and synchronization matches
/// them by Id.
/// </summary>
[Serializable]
[SynchronizationIdAttribute("Id")]
[RequestNameProperty("PrintName")]
[EntityLocalizableKey("Address")]
public class AddressVO : BEVO
{
    #region Construct

    public AddressVO() : base()
    {
        Id = Guid.NewGuid();
        // An address is active until it is switched off explicitly.
        Active = true;
    }

    /// <summary>
    /// This chains to the parameterless constructor so Active defaults to true, and then replaces
    /// the generated Id.
    /// </summary>
    public AddressVO(Guid pId) : this()
    {
        Id = pId;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Type of address
    /// </summary>
    [SynchronizationAttribute]
    public Guid TypeId { get; set; }
    /// <summary>
    /// Print name
    /// </summary>
    [SynchronizationAttribute]
    public string PrintName
    {
        // This is built from the parts on every read. A null part appears as nothing, so Line1
        // "Main" with no City gives "Main, ".
        get => Line1 + ", " + City;
    }
    /// <summary>
    /// Sorting name
    /// </summary>
    [SynchronizationAttribute]
    public string SortName
    {
        // This is the same pair as PrintName in reverse order, so lists sort by city first.
        get => City + ", " + Line1;
    }
    /// <summary>
    /// Free identifier no1
    /// </summary>
    [SynchronizationAttribute]
    public string IdNo1 { get; set; }
    /// <summary>
    /// Free identifier no2
    /// </summary>
    [SynchronizationAttribute]
    public string IdNo2 { get; set; }
    /// <summary>
    /// Free identifier no3
    /// </summary>
    [SynchronizationAttribute]
    public string IdNo3 { get; set; }
    /// <summary>
    /// Address line1 (street)
    /// </summary>
    [SynchronizationAttribute]
    public string Line1 { get; set; }
    /// <summary>
    /// Address line2 (street number)
    /// </summary>
    [SynchronizationAttribute]
    public string Line2 { get; set; }
    /// <summary>
    /// Address line3
    /// </summary>
    [SynchronizationAttribute]
    public string Line3 { get; set; }
    /// <summary>
    /// City
    /// </summary>
    [SynchronizationAttribute]
    public string City { get; set; }
    /// <summary>
    /// Parish
    /// </summary>
    [SynchronizationAttribute]
    public string Parish { get; set; }
    /// <summary>
    /// Zip code
    /// </summary>
    [SynchronizationAttribute]
    public string ZipCode { get; set; }
    /// <summary>
    /// Phone1
    /// </summary>
    [SynchronizationAttribute]
    public string PhoneWork1 { get; set; }
    /// <summary>
    /// Phone2
    /// </summary>
    [SynchronizationAttribute]
    public string PhoneWork2 { get; set; }
    /// <summary>
    /// Phone3
    /// </summary>
    [SynchronizationAttribute]
    public string PhoneWork3 { get; set; }
    /// <summary>
    /// Home phone
    /// </summary>
    [SynchronizationAttribute]
    public string PhoneHome { get; set; }
    /// <summary>
    /// Cell phone
    /// </summary>
    [SynchronizationAttribute]
    public string PhoneCell { get; set; }
    /// <summary>
    /// Fax
    /// </summary>
    [SynchronizationAttribute]
    public string FaxWork { get; set; }
    /// <summary>
    /// Work email
    /// </summary>
    [SynchronizationAttribute]
    public string EmailWork { get; set; }
    /// <summary>
    /// Home email
    /// </summary>
    [SynchronizationAttribute]
    public string EmailHome { get; set; }
    /// <summary>
    /// GEO unit
    /// </summary>
    [SynchronizationAttribute]
    public Guid GeoUnitId { get; set; }
    /// <summary>
    /// Geo unit name
    /// </summary>
    public string GeoUnitName { get; set; }
    /// <summary>
    /// Flag if address is active
    /// </summary>
    [SynchronizationAttribute]
    public bool Active { get; set; }
    /// <summary>
    /// GpsPoint is a struct, so an unset point equals GpsPoint.Empty (0, 0) rather than null.
    /// </summary>
    public GpsPoint GpsPoint { get; set; }
    #endregion
    #region Methods
    /// <summary>
    /// Clones the address object
    /// </summary>
    /// <param name="pCloneId">indicates if id should be cloned as well</param>
    /// <returns>New instance of address object</returns>
    public override AtVO Clone(bool pCloneId)
    {
        // GeoUnitName is not copied, so a cloned address shows no district name until it is loaded
        // again.
        AddressVO lNew = new AddressVO();
        if (pCloneId)
            lNew.Id = Id;
        lNew.TypeId = TypeId;
        lNew.IdNo1 = IdNo1;
        lNew.IdNo2 = IdNo2;
        lNew.IdNo3 = IdNo3;
        lNew.Line1 = Line1;
        lNew.Line2 = Line2;
        lNew.Line3 = Line3;
        lNew.City = City;
        lNew.Parish = Parish;
        lNew.ZipCode = ZipCode;
        lNew.PhoneWork1 = PhoneWork1;
        lNew.PhoneWork2 = PhoneWork2;
        lNew.PhoneWork3 = PhoneWork3;
        lNew.PhoneHome = PhoneHome;
        lNew.PhoneCell = PhoneCell;
        lNew.FaxWork = FaxWork;
        lNew.EmailWork = EmailWork;
        lNew.EmailHome = EmailHome;
        lNew.GeoUnitId = GeoUnitId;
        // Active is copied explicitly, so a clone of an inactive address stays inactive despite
        // the constructor's default.
        lNew.Active = (Active);
        lNew.GpsPoint = GpsPoint;
        return lNew;
    }
    #endregion
}
