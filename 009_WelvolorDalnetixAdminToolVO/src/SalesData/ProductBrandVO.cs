/*
 * Holds a product brand: its name, a second number, optional links to a type, molecule and
 * manufacturer, and a MyBrand flag. Properties marked [SynchronizationAttribute] are keyed by Id,
 * as the class attribute names. Clone(bool) rebuilds the object field by field and can give it a
 * new identity. The ICloneable Clone instead makes a shallow member copy that keeps Id.
 */
#nullable enable

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

[Serializable]
[SynchronizationIdAttribute("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("Product Brand")]
public class ProductBrandVO : BEVO, ICloneable
{
    #region Constructors

    public ProductBrandVO()
    {
        this.Id = Guid.NewGuid();
    }

    public ProductBrandVO(Guid pId)
    {
        this.Id = pId;
    }

    #endregion

    #region Properties

    [SynchronizationAttribute]
    public string? Name { get; set; }

    [SynchronizationAttribute]
    public int? IdNo2 { get; set; }

    [SynchronizationAttribute]
    public Guid? TypeId { get; set; }

    [SynchronizationAttribute]
    public Guid? MoleculeId { get; set; }

    [SynchronizationAttribute]
    public Guid? ManufacturerId { get; set; }

    [SynchronizationAttribute]
    public bool MyBrand { get; set; }

    #endregion

    #region AtVO Members

    /// <summary>
    /// With pCloneId false, the copy keeps the Guid made by its parameterless constructor and IdNo2
    /// stays null, so both identity values are fresh; with true, both come from the source.
    /// </summary>
    public override AtVO Clone(bool pCloneId)
    {
        ProductBrandVO c = new ProductBrandVO();

        if (pCloneId)
        {
            c.Id = this.Id;
            c.IdNo2 = this.IdNo2;
        }

        c.Name = this.Name;
        c.TypeId = this.TypeId;
        c.MoleculeId = this.MoleculeId;
        c.ManufacturerId = this.ManufacturerId;
        c.MyBrand = this.MyBrand;
        
        return c;
    }

    #endregion

    #region ICloneable Members

    public object Clone()
    {
        // MemberwiseClone copies every field, including those of the base class, so the result has
        // the same Id.
        return this.MemberwiseClone();
    }

    #endregion
}
