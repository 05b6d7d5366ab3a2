using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Institutions;

/// <summary>
/// Value record for one unit (branch) of an institution, with its own address. Synchronization
/// matches it by Id.
/// </summary>
[Serializable]
[SynchronizationIdAttribute("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("InstUnit")]
public class InstUnitVO : BEVO
{
    #region Construct
    /// <summary>
    /// Constructs object with new ID
    /// </summary>
    public InstUnitVO() : base()
    {
        Id = Guid.NewGuid();
    }
    /// <summary>
    /// Constructs object with a passed ID
    /// </summary>
    /// <param name="pId">corresponding ID</param>
    public InstUnitVO(Guid pId) : base()
    {
        Id = pId;
    }
    #endregion
    #region Properties

    /// <summary>
    /// Referenced institution id
    /// </summary>
    [SynchronizationAttribute]
    public Guid InstitutionId { get; set; }
    /// <summary>
    /// Institution unit type id
    /// </summary>
    [SynchronizationAttribute]
    public Guid TypeId { get; set; }
    /// <summary>
    /// Institutions unit name
    /// </summary>
    [SynchronizationAttribute]
    public string Name { get; set; }
    /// <summary>
    /// Some institution unit identifier
    /// </summary>
    [SynchronizationAttribute]
    public string IdNo1 { get; set; }
    /// <summary>
    /// Some other institution unit identifier
    /// </summary>
    [SynchronizationAttribute]
    public string IdNo2 { get; set; }
    /// <summary>
    /// Another institution unit identifier
    /// </summary>
    [SynchronizationAttribute]
    public string IdNo3 { get; set; }
    /// <summary>
    /// The ID of address object
    /// </summary>
    [SynchronizationAttribute]
    public Guid AddressId
    {
        // This is Guid.Empty when no address is attached.
        get
        {
            if (Address == null)
                return Guid.Empty;
            else
                return Address.Id;
        }
    }
    /// <summary>
    /// Address
    /// </summary>
    [ChildSynchronization]
    public AddressVO Address { get; set; }
    #endregion
    #region Methods

    /// <summary>
    /// Clones current object
    /// </summary>
    /// <param name="pCloneId">indicates if id should be cloned as well</param>
    /// <returns>Clone of current instance as AtVO</returns>
    public override AtVO Clone(bool pCloneId)
    {
        InstUnitVO lNew = new InstUnitVO();
        if (pCloneId)
            lNew.Id = Id;
        // The parent reference is always copied, so a clone stays under the same institution
        // unless the caller changes it.
        lNew.InstitutionId = InstitutionId;
        lNew.TypeId = TypeId;
        // The address is cloned with the same Id rule as the unit, so a unit with a new Id also
        // gets an address with a new Id.
        lNew.Address = Address != null ? (AddressVO)Address.Clone(pCloneId) : null;
        lNew.Name = Name;
        lNew.IdNo1 = IdNo1;
        lNew.IdNo2 = IdNo2;
        lNew.IdNo3 = IdNo3;
        return lNew;
    }
    #endregion
}
