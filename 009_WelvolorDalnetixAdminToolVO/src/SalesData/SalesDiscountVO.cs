/*
 * Discount rule linked by optional Guids to a product group, institution, distributor, discount
 * type and conditional product group. It carries a percentage, a price, piece and value thresholds
 * and a validity window. Its list of SalesDiscountTOTemplateRelationVO items uses
 * [ChildSynchronizationAttribute] instead of the plain attribute. Clone copies the scalar fields
 * and builds a new list from a clone of each item, so source and copy do not share relation
 * objects.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.TransferOrders;

using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

[Serializable]
[SynchronizationIdAttribute("Id")]
[EntityLocalizableKey("SalesDiscount")]
public class SalesDiscountVO : BEVO
{
    #region Constructors

    public SalesDiscountVO() : base()
    {
        this.Id = System.Guid.NewGuid();
    }

    public SalesDiscountVO(System.Guid pId) : base()
    {
        this.Id = pId;
    }

    #endregion

    #region Properties 

    [SynchronizationAttribute]
    public Guid? ProductGroupId { get; set; }

    [SynchronizationAttribute]
    public Guid? InstitutionId { get; set; }

    [SynchronizationAttribute]
    public Guid? DFItemID { get; set; }

    [SynchronizationAttribute]
    public string? DFItemValue { get; set; }

    /// <summary>
    /// The explicit backing fields start null, just as an auto-property's would, so these wrappers
    /// add no behaviour to the stored value.
    /// </summary>
    private decimal? percentage = null;
    [SynchronizationAttribute]
    public decimal? Percentage
    {
        get { return percentage; }
        set { percentage = value; }
    }

    private decimal? price = null;
    [SynchronizationAttribute]
    public decimal? Price
    {
        get { return price; }
        set { price = value; }
    }

    [SynchronizationAttribute]
    public DateTime? DateValidFrom { get; set; }

    [SynchronizationAttribute]
    public DateTime? DateValidTo { get; set; }

    [SynchronizationAttribute]
    public Guid? DistributorId { get; set; }

    [SynchronizationAttribute]
    public string? Name { get; set; }

    [SynchronizationAttribute]
    public int? PaidPieces { get; set; }

    [SynchronizationAttribute]
    public int? FreePieces { get; set; }

    [SynchronizationAttribute]
    public string? ActionCode { get; set; }
    
    [SynchronizationAttribute]
    public Guid? DiscountTypeId { get; set; }
    
    [SynchronizationAttribute]
    public int? PiecesFrom { get; set; }

    [SynchronizationAttribute]
    public decimal? ValueFrom { get; set; }

    /// <summary>
    /// A nullable bool has three states: true, false and unset.
    /// </summary>
    [SynchronizationAttribute]
    public bool? IsCumulative { get; set; }

    [SynchronizationAttribute]
    public int? PiecesFromConditional { get; set; }

    [SynchronizationAttribute]
    public decimal? ValueFromConditional { get; set; }

    [SynchronizationAttribute]
    public Guid? ProductGroupConditionalId { get; set; }

    /// <summary>
    /// The two ImportValueHolder strings have no sync attribute and are not set by Clone, so they
    /// exist only on the instance where they were assigned.
    /// </summary>
    public string? IsComulativeImportValueHolder { get; set; }

    [SynchronizationAttribute]
    public bool ProfValNeg { get; set; }

    public string? IsProfileNegativeImportValueHolder { get; set; }

    /// <summary>
    /// This list has no initializer, so it is null on a fresh object; Clone's result, by contrast,
    /// always has a list.
    /// </summary>
    [ChildSynchronizationAttribute]
    public List<SalesDiscountTOTemplateRelationVO> salesDiscountTOTemplateRelation { get; set; }
    #endregion

    #region Override of AtVO

    public override AtVO Clone(bool pCloneId)
    {
        SalesDiscountVO c = new SalesDiscountVO();
        if (pCloneId)
            c.Id = this.Id;
        c.ProductGroupId = this.ProductGroupId;
        c.InstitutionId = this.InstitutionId;
        c.DFItemID = this.DFItemID;
        c.DFItemValue = this.DFItemValue;
        c.Percentage = this.Percentage;
        c.Price = this.Price;
        c.DateValidFrom = this.DateValidFrom;
        c.DateValidTo = this.DateValidTo;
        c.DistributorId = this.DistributorId;
        c.Name = this.Name;
        c.PaidPieces = this.PaidPieces;
        c.FreePieces = this.FreePieces;
        c.ActionCode = this.ActionCode;
        c.DiscountTypeId = this.DiscountTypeId;
        c.PiecesFrom = this.PiecesFrom;
        c.ValueFrom = this.ValueFrom;

        c.PiecesFromConditional = this.PiecesFromConditional;
        c.ValueFromConditional = this.ValueFromConditional;
        c.ProductGroupConditionalId = this.ProductGroupConditionalId;

        c.IsCumulative = this.IsCumulative;

        // The list is created before the null check, so a source with no relations still gives the
        // copy an empty list rather than null.
        c.salesDiscountTOTemplateRelation = new List<SalesDiscountTOTemplateRelationVO>();
        c.ProfValNeg = this.ProfValNeg;
        if (this.salesDiscountTOTemplateRelation != null)
        {
            foreach (SalesDiscountTOTemplateRelationVO i in this.salesDiscountTOTemplateRelation)
            {
                // Each relation is cloned with its Id kept; the as cast adds null to the list if a
                // relation's Clone returns some other type.
                c.salesDiscountTOTemplateRelation.Add(i.Clone(true) as SalesDiscountTOTemplateRelationVO);
            }
        }

        return c;

    }

    #endregion
}
