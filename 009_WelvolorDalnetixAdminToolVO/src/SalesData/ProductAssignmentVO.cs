/*
 * Assigns a product to a group with a numeric weight, a date and a validity period. The default
 * constructor creates a new random Id, and the other constructor keeps a given one. Clone(bool)
 * copies every property, including Name and GroupTypeId. Those two carry no [Synchronization] tag,
 * while the product, group, weight, date and validity are tagged.
 */
using System;
using System.ComponentModel;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

#nullable disable
namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

/// <summary>
/// Value object for ProductAssignmentVO.
/// </summary>
[Serializable]
[SynchronizationId("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("Product Assignment")]
public class ProductAssignmentVO : BEVO
{
    #region Constructor, Clone

    /// <summary>
    /// Initializes a new instance of the ProductAssignmentVO class.
    /// </summary>
    public ProductAssignmentVO()
    {
        // Gives each new assignment its own random Guid; Clone relies on this when it is not asked
        // to keep the Id.
        Id = Guid.NewGuid();
    }

    /// <summary>
    /// Initializes a new instance of the ProductAssignmentVO class.
    /// </summary>
    public ProductAssignmentVO(Guid pId)
    {
        Id = pId;
    }

    /// <summary>ProductId</summary> 
    [Synchronization]
    public Guid? ProductId { get; set; }

    /// <summary>
    /// Has no [Synchronization] tag, but the class names it as its request-name property and Clone
    /// copies it.
    /// </summary>
    public string Name { get; set; }

    /// <summary>GroupId</summary> 
    [Synchronization]
    public Guid? GroupId { get; set; }

    /// <summary>Weight</summary> 
    [Synchronization]
    public double Weight { get; set; }

    /// <summary>Valid From</summary> 
    [Synchronization]
    [Browsable(true)]
    public override DateTime? ValidFrom
    {
        // Only forwards to the base property; the override adds the [Synchronization] and
        // [Browsable(true)] tags.
        get { return base.ValidFrom; }
        set { base.ValidFrom = value; }
    }

    /// <summary>Date</summary> 
    [Synchronization]
    public DateTime? Date { get; set; }

    /// <summary>Valid To</summary> 
    [Synchronization]
    [Browsable(true)]
    public override DateTime? ValidTo
    {
        // Same pass-through as ValidFrom, forwarding to the base value.
        get { return base.ValidTo; }
        set { base.ValidTo = value; }
    }

    /// <summary>
    /// A non-nullable Guid with no [Synchronization] tag; it defaults to Guid.Empty until set.
    /// </summary>
    public Guid GroupTypeId { get; set; }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>AtVO clone</returns>
    public override AtVO Clone(bool pCloneId)
    {
        // Apart from the optional Id, each of the eight properties is copied by value, so nothing
        // is shared with the source.
        ProductAssignmentVO clone = new ProductAssignmentVO();
        if (pCloneId)
        {
            clone.Id = Id;
        }
        clone.GroupId = GroupId;
        clone.ProductId = ProductId;
        clone.Name = Name;
        clone.Weight = Weight;
        clone.ValidFrom = ValidFrom;
        clone.ValidTo = ValidTo;
        clone.Date = Date;
        clone.GroupTypeId = GroupTypeId;
        return clone;
    }
    #endregion
}
