/*
 * Product group record that links to a cost center and a type by Guid. It also holds cost center
 * number and group texts, which have no sync attribute but are still copied by Clone. Both
 * constructors set Description to an empty string, while Name starts null.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

[Serializable]
[SynchronizationIdAttribute("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("Product Group")]
public class ProductGroupVO : BEVO
{
    #region Constructors

    public ProductGroupVO() : base()
    {
        this.Id = System.Guid.NewGuid();
        this.Description = string.Empty;
    }

    public ProductGroupVO(Guid pID)
    {
        this.Id = pID;
        this.Description = string.Empty;
    }

    #endregion

    #region Properties 

    [SynchronizationAttribute]
    public string? Name { get; set; }

    [SynchronizationAttribute]
    public string? Description { get; set; }

    [SynchronizationAttribute]
    public Guid? CostCenterId { get; set; }

    public string? CcNumber { get; set; }
    public string? CcGroupName { get; set; }
    public string? CcGroupNumber { get; set; }

    [SynchronizationAttribute]
    public Guid? TypeId { get; set; }

    #endregion

    #region Override

    public override AtVO Clone(bool pCloneId)
    {
        ProductGroupVO c = new ProductGroupVO();
        if (pCloneId)
        {
            c.Id = this.Id;
            // Exists is copied only together with Id, so a copy with a fresh Id keeps whatever
            // Exists value a new object starts with.
            c.Exists = this.Exists;
        }
        c.CcNumber = this.CcNumber;
        c.CcGroupName = this.CcGroupName;
        c.CcGroupNumber = this.CcGroupNumber;
        c.Name = this.Name;
        c.Description = this.Description;
        c.CostCenterId = this.CostCenterId;
        c.TypeId = this.TypeId;
        return c;
    }

    #endregion
}
