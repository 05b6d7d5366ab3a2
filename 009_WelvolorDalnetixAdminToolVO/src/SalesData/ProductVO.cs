/*
 * Product master record with names, identifier codes, package and dosage data, and Guid links to a
 * type, brand, group, molecule, category and container. Most properties carry
 * [SynchronizationAttribute]; ProductTypeName, BrandName, Selected, ProductGroupId and MoleculeId
 * do not. Clone copies values field by field into a new instance, and ToString represents the
 * product by its Name.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

[Serializable]
[SynchronizationIdAttribute("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("Product")]
public class ProductVO : BEVO 
{
    /// <summary>
    /// Property initializers run before either constructor body, so every new instance starts with
    /// an empty DeepCopy and OriginalProductId set to Guid.Empty.
    /// </summary>
    [SynchronizationAttribute]
    public string DeepCopy { get; set; } = string.Empty;

    [SynchronizationAttribute]
    public Guid OriginalProductId { get; set; } = Guid.Empty;
    #region Constructors

    /// <summary>
    /// New products start with B2BActive true; Clone overwrites this with the source value.
    /// </summary>
    public ProductVO() : base()
    {
        this.Id = System.Guid.NewGuid();
        this.B2BActive = true;
    }

    public ProductVO(System.Guid pId) : base()
    {
        this.Id = pId;
        this.B2BActive = true;
    }

    #endregion

    #region Properties

    /// <summary>
    /// XmlIgnore keeps this flag out of XmlSerializer output, and Clone does not set it, so a copy
    /// starts unselected.
    /// </summary>
    [XmlIgnore]
    public bool Selected { get; set; }

    [SynchronizationAttribute]
    public string? Name { get; set; }

    [SynchronizationAttribute]
    public string? IdNo1 { get; set; }

    [SynchronizationAttribute]
    public string? IdNo2 { get; set; }

    [SynchronizationAttribute]
    public string? IdNo3 { get; set; }

    [SynchronizationAttribute]
    public string? Desc { get; set; }

    [SynchronizationAttribute]
    public Guid? ProductTypeId { get; set; }

    /// <summary>
    /// ProductTypeName, like BrandName below, has no sync attribute and is not set by Clone, so on
    /// a copy both stay null.
    /// </summary>
    public string? ProductTypeName { get; set; }

    /// <summary>
    /// Gets sets product group id
    /// </summary>
    public Guid ProductGroupId { get; set; }

    /// <summary>
    /// Gets sets molecule id
    /// </summary>
    public Guid? MoleculeId { get; set; }

    /// <summary>
    /// Gets sets product brand
    /// </summary>
    [SynchronizationAttribute]
    public Guid? BrandId { get; set; }

    public string? BrandName { get; set; }

    /// <summary>
    /// Get set product id in SAP Data Storage Unit
    /// </summary>
    [SynchronizationAttribute]
    public string? SAP { get; set; }

    /// <summary>
    /// Get set product EAN code
    /// </summary>
    [SynchronizationAttribute]
    public string? EAN { get; set; }

    /// <summary>
    /// Get set product SUKL code
    /// </summary>
    [SynchronizationAttribute]
    public string? SUKL { get; set; }

    [SynchronizationAttribute]
    public int? Package { get; set; }

    [SynchronizationAttribute]
    public double? DPH { get; set; }

    [SynchronizationAttribute]
    public int? Pieces { get; set; }

    [SynchronizationAttribute]
    public int SalesDataId { get; set; }

    [SynchronizationAttribute]
    public bool B2BActive { get; set; }

    [SynchronizationAttribute]
    public string? Dosage { get; set; }

    [SynchronizationAttribute]
    public Guid? DosageFormId { get; set; }

    [SynchronizationAttribute]
    public Guid? AtcCodeId { get; set; }

    [SynchronizationAttribute]
    public Guid? ProductCategoryId { get; set; }

    [SynchronizationAttribute]
    public decimal? PackageStrengthInMg { get; set; }

    /// <summary>
    /// Unlike most other reference Ids here, ContainerTypeId is not nullable, so an unset container
    /// type reads as Guid.Empty.
    /// </summary>
    [SynchronizationAttribute]
    public Guid ContainerTypeId { get; set; }

    [SynchronizationAttribute]
    public string? DosageFormDetailed { get; set; }

    [SynchronizationAttribute]
    public string? Link { get; set; }

    [SynchronizationAttribute]
    public string? Units { get; set; }

    /// <summary>
    /// As a byte, this holds 0 to 255 and defaults to 0.
    /// </summary>
    [SynchronizationAttribute]
    public byte DecimalsToValue { get; set; }

    #endregion

    #region AtVO Members

    public override AtVO Clone(bool pCloneId)
    {
        ProductVO c = new ProductVO();

        // Only Id depends on pCloneId. Exists, DeepCopy and OriginalProductId are copied in both
        // cases, so a copy with a fresh Id still carries the source's Exists flag and original
        // product link.
        if (pCloneId)
            c.Id = this.Id;
        c.Name = this.Name;
        c.Desc = this.Desc;
        c.ProductTypeId = this.ProductTypeId;
        c.BrandId = this.BrandId;
        c.ProductGroupId = this.ProductGroupId;
        c.MoleculeId = this.MoleculeId;
        c.SAP = this.SAP;
        c.EAN = this.EAN;
        c.SUKL = this.SUKL;
        c.Package = this.Package;
        c.DPH = this.DPH;
        c.Pieces = this.Pieces;
        c.SalesDataId = this.SalesDataId;
        c.B2BActive = this.B2BActive;
        c.IdNo1 = this.IdNo1;
        c.IdNo2 = this.IdNo2;
        c.IdNo3 = this.IdNo3;
        c.Exists = this.Exists;
        c.Dosage = this.Dosage;
        c.DosageFormId = this.DosageFormId;
        c.AtcCodeId = this.AtcCodeId;
        c.ProductCategoryId = this.ProductCategoryId;
        c.PackageStrengthInMg = this.PackageStrengthInMg;
        c.ContainerTypeId = this.ContainerTypeId;
        c.DosageFormDetailed = this.DosageFormDetailed;
        c.DeepCopy = this.DeepCopy;
        c.OriginalProductId = this.OriginalProductId;
        c.Link = this.Link;
        c.Units = this.Units;
        c.DecimalsToValue = this.DecimalsToValue;

        return c;
    }

    public override string ToString()
    {
        // String conversions such as interpolation show the product as its Name value.
        return Name;
    }

    #endregion
}
