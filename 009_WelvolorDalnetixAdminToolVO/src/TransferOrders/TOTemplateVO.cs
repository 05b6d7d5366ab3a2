using System;
using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TransferOrders;

#region Class Data Transfer Object (DTO): TOTemplateVO - binding object derived from PropertyChanged

/// <summary>
/// TOTemplateVO model binding object implements <see cref="System.ComponentModel.INotifyPropertyChanged">INotifyPropertyChanged</see>.
/// </summary>
[Serializable]
[SynchronizationId(nameof(Id))]
[RequestNameProperty(nameof(Name))]
[EntityLocalizableKey("TO Template")]
public class TOTemplateVO : BEVO
{
    #region Private and protected members

    /// <summary>
    /// Products, presents and discounts are held in separate lists but share the item type; Items
    /// joins them for synchronization.
    /// </summary>
    private List<TOTemplateItemVO> products;
    private List<TOTemplateItemVO> presents;
    private List<TOTemplateItemVO> discounts;
    private List<TOTemplatePrivilegeVO> privileges;
    protected List<SalesDiscountTOTemplateRelVO> salesDiscountRelations;
    protected List<DistributorTOTemplateRelVO> distributorsRelations;

    #endregion
    #region Public properties

    /// <summary>
    /// Name of this instance
    /// </summary>
    [Synchronization]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the value of Sorder.
    /// </summary>
    [Synchronization]
    public int Sorder { get; set; }

    /// <summary>
    /// Gets or sets the value of TypeId.
    /// </summary>
    [Synchronization]
    public Guid? TypeId { get; set; }

    /// <summary>
    /// Gets or sets value of FsmTypeId
    /// </summary>
    [Synchronization]
    public Guid? FsmTypeId { get; set; }

    /// <summary>
    /// Gets or sets value of DateValidFrom.
    /// </summary>
    [Synchronization]
    public DateTime? DateValidFrom { get; set; }

    /// <summary>
    /// Gets or sets value of DateValidTo.
    /// </summary>
    [Synchronization]
    public DateTime? DateValidTo { get; set; }

    /// <summary>
    /// Gets or sets the value of Products.
    /// </summary>
    public List<TOTemplateItemVO> Products
    {
        get
        {
            if (products == null)
            {
                products = [];
            }
            return products;
        }
        set { products = value; }
    }

    /// <summary>
    /// Gets or sets the value of Presents.
    /// </summary>
    public List<TOTemplateItemVO> Presents
    {
        get
        {
            if (presents == null)
            {
                presents = [];
            }
            return presents;
        }
        set { presents = value; }
    }

    /// <summary>
    /// Gets or sets the value of Discounts.
    /// </summary>
    public List<TOTemplateItemVO> Discounts
    {
        get
        {
            if (discounts == null)
            {
                discounts = [];
            }
            return discounts;
        }
        set { discounts = value; }
    }

    /// <summary>
    /// List of all items
    /// </summary>
    [ChildSynchronization]
    public List<TOTemplateItemVO> Items
    {
        get
        {
            // A new list is built on every read, so adding to or removing from Items has no effect
            // on the template. Change Products, Presents or Discounts instead.
            List<TOTemplateItemVO> items = [];

            // The backing fields are read directly, so reading Items never creates the empty
            // lists.
            if (products != null)
            {
                items.AddRange(products);
            }

            if (presents != null)
            {
                items.AddRange(presents);
            }

            if (discounts != null)
            {
                items.AddRange(discounts);
            }
            return items;
        }
    }

    /// <summary>
    /// List of associated privileges
    /// </summary>
    [ChildSynchronization]
    public List<TOTemplatePrivilegeVO> Privileges
    {
        get
        {
            if (privileges == null)
            {
                privileges = [];
            }
            return privileges;
        }
        set { privileges = value; }
    }

    [ChildSynchronization]
    public List<SalesDiscountTOTemplateRelVO> SalesDiscountsRelations
    {
        get
        {
            if (salesDiscountRelations == null)
            {
                salesDiscountRelations = [];
            }

            return salesDiscountRelations;
        }

        set { salesDiscountRelations = value; }
    }

    [ChildSynchronization]
    public List<DistributorTOTemplateRelVO> DistributorsRelations
    {
        get
        {
            if (distributorsRelations == null)
            {
                distributorsRelations = [];
            }

            return distributorsRelations;
        }

        set { distributorsRelations = value; }
    }

    #endregion
    #region Constructor

    /// <summary>
    /// Creates a new instance of TOTemplateVO
    /// </summary>
	public TOTemplateVO()
    {
        Id = Guid.NewGuid();
        Name = string.Empty;
    }

    /// <summary>
    /// Creates a new instance of TOTemplateVO
    /// </summary>
    public TOTemplateVO(Guid pId)
    {
        Id = pId;
        Name = string.Empty;
    }
    #endregion

    /// <summary>
    /// Return a copy of this instance.
    /// </summary>
    /// <param name="pCloneId">
    /// True if the object is to be cloned together with its Id.
    /// False if the object must be cloned and a new Id assigned.
    /// </param>
    public override AtVO Clone(bool pCloneId)
    {
        TOTemplateVO clone = new();

        if (pCloneId)
        {
            clone.Id = Id;
        }
        clone.Name = Name;
        clone.TypeId = TypeId;
        clone.FsmTypeId = FsmTypeId;

        // Sorder is kept only for an exact copy; a new template keeps the default 0.
        if (pCloneId)
        {
            clone.Sorder = Sorder;
        }

        foreach (TOTemplateItemVO product in Products)
        {
            TOTemplateItemVO itemClone = (TOTemplateItemVO)product.Clone(pCloneId);
            // Every child item is moved to the clone's Id. When pCloneId is false, the clone's Id
            // is a new Guid, so the copied items belong to the new template.
            itemClone.TemplateId = clone.Id;

            clone.Products.Add(itemClone);
        }
        foreach (TOTemplateItemVO present in Presents)
        {
            TOTemplateItemVO itemClone = (TOTemplateItemVO)present.Clone(pCloneId);
            itemClone.TemplateId = clone.Id;

            clone.Presents.Add(itemClone);
        }
        foreach (TOTemplateItemVO discount in Discounts)
        {
            TOTemplateItemVO itemClone = (TOTemplateItemVO)discount.Clone(pCloneId);
            itemClone.TemplateId = clone.Id;

            clone.Discounts.Add(itemClone);
        }

        foreach (TOTemplatePrivilegeVO privilege in Privileges)
        {
            clone.Privileges.Add(privilege.Clone(pCloneId, clone.Id));
        }

        foreach (SalesDiscountTOTemplateRelVO relation in SalesDiscountsRelations)
        {
            SalesDiscountTOTemplateRelVO relationClone = (SalesDiscountTOTemplateRelVO)relation.Clone(pCloneId);

            // The relation gets a new stub template that holds only the clone's Id, not the clone
            // itself, so the relation does not reference the template's full child lists.
            relationClone.TOTemplate = new TOTemplateVO(clone.Id);

            // On a new-Id copy, the related sales discount is cloned with its own Id kept, so the
            // new relation still refers to the existing discount record.
            if (!pCloneId && (relation.SalesDiscount != null))
            {
                relationClone.SalesDiscount = (SalesData.SalesDiscountVO)relation.SalesDiscount.Clone(true);
            }

            clone.SalesDiscountsRelations.Add(relationClone);
        }

        foreach (DistributorTOTemplateRelVO relation in DistributorsRelations)
        {
            DistributorTOTemplateRelVO relationClone = (DistributorTOTemplateRelVO)relation.Clone(pCloneId);

            relationClone.Template = new TOTemplateVO(clone.Id);

            // Same rule as for sales discounts: the related distributor keeps its Id, so the
            // copied template links to the same distributor.
            if (!pCloneId && (relation.Distributor != null))
            {
                relationClone.Distributor = (SalesData.DistributorVO)relation.Distributor.Clone(true);
            }

            clone.DistributorsRelations.Add(relationClone);
        }


        // Validity dates are copied last. Nothing above reads them, so this order does not matter.
        clone.DateValidFrom = DateValidFrom;
        clone.DateValidTo = DateValidTo;

        return clone;
    }
}
#endregion
