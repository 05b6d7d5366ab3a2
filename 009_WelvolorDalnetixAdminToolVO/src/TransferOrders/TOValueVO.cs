using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TransferOrders;

#region Class Data Transfer Object (DTO): TOValueVO - binding object derived from PropertyChanged

/// <summary>
/// TOValueVO model binding object implements <see cref="System.ComponentModel.INotifyPropertyChanged">INotifyPropertyChanged</see>.
/// </summary>
[Serializable]
[SynchronizationId(nameof(Id))]
[EntityLocalizableKey("TO Value")]
public class TOValueVO : BEVO
{
    /// <summary>
    /// Creates a new instance of TOValueVO
    /// </summary>
	public TOValueVO()
    {
        // Each new value gets its own Guid. The constructor that takes an Id is used when the
        // record already exists.
        Id = Guid.NewGuid();
    }

    /// <summary>
    /// Creates a new instance of TOValueVO
    /// </summary>
    public TOValueVO(Guid pId)
    {
        Id = pId;
    }

    #region Private and protected members
	#endregion
    #region Public properties

    /// <summary>
    /// Gets or sets the value of Value.
    /// </summary>
    [Synchronization]
    public int Value { get; set; }

    /// <summary>
    /// Gets or sets the value of InstanceId.
    /// </summary>
    [Synchronization]
    public Guid InstanceId { get; set; }

    /// <summary>
    /// Gets or sets the value of ItemId.
    /// </summary>
    [Synchronization]
    public Guid ItemId { get; set; }

    /// <summary>
    /// Gets or sets the value of TransactionItemId.
    /// </summary>
    [Synchronization]
    public Guid TransactionItemId { get; set; }

    /// <summary>
    /// Gets or sets the value of Price.
    /// </summary>
    [Synchronization]
    public decimal? Price { get; set; }

    /// <summary>
    /// Gets or sets the value of Currency.
    /// </summary>
    [Synchronization]
    public string Currency { get; set; }

    /// <summary>
    /// Gets or sets the value of Discount.
    /// </summary>
    [Synchronization]
    public decimal? Discount { get; set; }

    /// <summary>
    /// Gets or sets the value of DiscountNonLeg.
    /// </summary>
    [Synchronization]
    public decimal DiscountNonLeg { get; set; }

    /// <summary>
    /// Gets or sets the value of FreePieces.
    /// </summary>
    [Synchronization]
    public int FreePieces { get; set; } = 0;

    /// <summary>
    /// Gets or sets the value of ProductId.
    /// </summary>
    [Synchronization]
    public Guid ProductId { get; set; }

    /// <summary>
    /// Gets or sets the value of ReturnPieces.
    /// </summary>
    [Synchronization]
    public int ReturnPieces { get; set; }

    /// <summary>
    /// Gets or sets the value of ReturnPrice.
    /// </summary>
    [Synchronization]
    public decimal ReturnPrice { get; set; }

    /// <summary>
    /// Gets or sets the value of CashDiscount.
    /// </summary>
    [Synchronization]
    public decimal CashDiscount { get; set; }

    #endregion

    /// <summary>
    /// Return a copy of this instance.
    /// </summary>
    /// <param name="pCloneId">
    /// True if the object is to be cloned together with its Id.
    /// False if the object must be cloned and a new Id assigned.
    /// </param>
    /// <param name="pInstanceId">
    /// Id of the instance the copy belongs to.
    /// </param>
    public TOValueVO Clone(bool pCloneId, Guid pInstanceId)
    {
        TOValueVO clone = new();

        if (pCloneId)
        {
            clone.Id = Id;
        }

        clone.Value = Value;
        // InstanceId comes from the parameter instead of this object, which is how the copy is
        // attached to a different instance.
        clone.InstanceId = pInstanceId;
        clone.ItemId = ItemId;
        clone.TransactionItemId = TransactionItemId;
        clone.Price = Price;
        clone.Currency = Currency;
        clone.Discount = Discount;
        clone.DiscountNonLeg = DiscountNonLeg;
        clone.FreePieces = FreePieces;
        clone.ProductId = ProductId;
        clone.ReturnPieces = ReturnPieces;
        clone.ReturnPrice = ReturnPrice;
        clone.CashDiscount = CashDiscount;
        return clone;
    }

    /// <summary>
    /// The override keeps the current InstanceId, so the copy refers to the same instance.
    /// </summary>
    public override AtVO Clone(bool pCloneId)
    {
        return Clone(pCloneId, InstanceId);
    }
}

#endregion
