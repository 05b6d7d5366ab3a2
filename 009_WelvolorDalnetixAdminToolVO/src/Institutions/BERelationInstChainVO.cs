using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Institutions;

/// <summary>
/// This is business class for relation of Institution chains
/// </summary>
[Serializable]
[SynchronizationIdAttribute("Id")]
[EntityLocalizableKey("Institutions Chain Relation")]
public class BERelationInstChainVO : BEVO
{
    #region Construct
    /// <summary>
    /// Constructs object with new ID
    /// </summary>
    public BERelationInstChainVO() : base()
    {
        // Each relation gets its own Id, so the same provider–member pair can be stored more than
        // once.
        Id = Guid.NewGuid();
    }
    /// <summary>
    /// Constructs object with a passed ID
    /// </summary>
    /// <param name="pId">corresponding ID</param>
    public BERelationInstChainVO(Guid pId) : base()
    {
        Id = pId;
    }
    #endregion
    #region Properties
    /// <summary>
    /// Chain institution
    /// </summary>
    [SynchronizationAttribute]
    public Guid ChainProviderId { get; set; }
    /// <summary>
    /// Chain's member institution
    /// </summary>
    [SynchronizationAttribute]
    public Guid ChainMemberId { get; set; }
    #endregion
    #region Methods
    /// <summary>
    /// Clones an instance of current object
    /// </summary>
    /// <param name="pCloneId">indicates if id should be cloned as well</param>
    /// <returns>New instance of cloned Institution Chain Reloation</returns>
    public override AtVO Clone(bool pCloneId)
    {
        // Validity dates and audit fields are copied whatever pCloneId says, so a relation with a
        // new Id keeps its original history.
        BERelationInstChainVO lNew = new BERelationInstChainVO();
        if (pCloneId)
            lNew.Id = Id;
        lNew.ChainProviderId = ChainProviderId;
        lNew.ChainMemberId = ChainMemberId;
        lNew.ValidFrom = ValidFrom;
        lNew.ValidTo = ValidTo;
        lNew.ChangeDate = ChangeDate;
        lNew.ChangeUser = ChangeUser;
        lNew.AddDate = AddDate;
        lNew.AddUser = AddUser;
        return lNew;
    }
    #endregion
}
