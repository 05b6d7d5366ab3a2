/*
 * Assigns a group to a period, an OrgUnitId and a type text, all synchronized under the Id key.
 * The copying is done by a static Clone that takes the source explicitly; the AtVO override just
 * forwards to it, passing this.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

[Serializable]
[SynchronizationIdAttribute("Id")]
[EntityLocalizableKey("Promo Group")]
public class PromoGroupVO : BEVO
{
    #region Constructors

    public PromoGroupVO() : base()
    {
        this.Id = Guid.NewGuid();
    }

    public PromoGroupVO(Guid pId) : base()
    {
        this.Id = pId;
    }

    #endregion

    #region Properties 

    [SynchronizationAttribute]
    public Guid? PeriodId { get; set; }

    [SynchronizationAttribute]
    public Guid? GroupId { get; set; }

    [SynchronizationAttribute]
    public Guid? OrgUnitId { get; set; }

    [SynchronizationAttribute]
    public string? Type { get; set; }

    public Guid? ProductGroupTypeId { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// pGroup is read without a null check, so null throws NullReferenceException. With pCloneId
    /// false, the result keeps the Guid from the parameterless constructor.
    /// </summary>
    public static PromoGroupVO Clone(PromoGroupVO pGroup,bool pCloneId)
    {
        PromoGroupVO c = new PromoGroupVO();
        if (pCloneId)
            c.Id = pGroup.Id;
        c.GroupId = pGroup.GroupId;
        c.OrgUnitId = pGroup.OrgUnitId;
        c.PeriodId = pGroup.PeriodId;
        c.Type = pGroup.Type;
        return c;
    }

    public override AtVO Clone(bool pCloneId)
    {
        return Clone(this, pCloneId);
    }

    #endregion
}
