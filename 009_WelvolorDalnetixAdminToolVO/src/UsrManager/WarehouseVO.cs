using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager;

/// <summary>
/// Value record for a warehouse owned by a user. Synchronization matches it by Id.
/// </summary>
[Serializable]
[SynchronizationIdAttribute("Id")]
public class WarehouseVO : BEVO
{
    #region Construct
    /// <summary>
    /// Constructs object with new ID
    /// </summary>
    public WarehouseVO() : base() { Id = Guid.NewGuid(); }
    /// <summary>
    /// Constructs object with a passed ID
    /// </summary>
    /// <param name="pId">corresponding ID</param>
    public WarehouseVO(Guid pId) : base() { Id = pId; }
    #endregion
    #region Properties
    /// <summary>
    /// Gets or sets the owner of the warehouse
    /// </summary>
    [SynchronizationAttribute]
    public Guid OwnerId { get; set; }
    #endregion
    #region Methods
    /// <summary>
    /// Clones the current warehouse with a specialized cloning method
    /// </summary>
    /// <param name="pCloneId">determines whether the VOs id should be cloned</param>
    /// <param name="pOwnerId">Owner of warehouse (User)</param>
    /// <returns>Cloned warehouse object</returns>
    public WarehouseVO Clone(bool pCloneId, Guid pOwnerId)
    {
        // The copy keeps the source Id and owner when Ids are kept. Otherwise it gets a fresh Id
        // and the owner passed in, so a duplicated user owns its own warehouse.
        WarehouseVO lNew = new WarehouseVO();
        lNew.TypeId = TypeId;
        lNew.ValidFrom = ValidFrom;
        lNew.ValidTo = ValidTo;
        if (pCloneId)
        {
            lNew.Id = Id;
            lNew.OwnerId = OwnerId;
        }
        else
        {
            lNew.OwnerId = pOwnerId;
        }

        return lNew;
    }
    /// <summary>
    /// Clones the warehouse
    /// </summary>
    /// <param name="pCloneId">indicates if id should be cloned as well</param>
    /// <returns>Cloned warehouse object as AtVO</returns>
    public override AtVO Clone(bool pCloneId)
    {
        // Without an explicit owner, the current owner is kept even when a new Id is generated.
        return Clone(pCloneId, OwnerId);
    }
    /// <summary>
    /// Type of the warehouse like ANNEX, MAIN,...
    /// </summary>
    [SynchronizationAttribute]
    public Guid TypeId { get; set; }
    #endregion
}
