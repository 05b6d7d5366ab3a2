/*
 * Price of one product for one price type, in one currency, over a date window. Product name,
 * code, EAN, brand and identifier texts sit alongside it without sync attributes. IsValid tests a
 * date against this class's own DateValidFrom and DateValidTo rather than the base ValidFrom and
 * ValidTo. Clone copies every property declared here, so only Id depends on pCloneId.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

[Serializable]
[SynchronizationIdAttribute("Id")]
[RequestNameProperty("ProductName")]
[EntityLocalizableKey("Product Price")]
public class ProductPriceVO : BEVO
{
    #region Constructors

    public ProductPriceVO() : base()
    {
        this.Id = System.Guid.NewGuid();
    }

    public ProductPriceVO(System.Guid pId) : base()
    {
        this.Id = pId;
    }

    #endregion

    #region Properties 

    [SynchronizationAttribute]
    public Guid ProductId { get; set; }

    public bool B2BActive { get; set; }

    public string? ProductName { get; set; }
    public string? ProductCode { get; set; }
    public string? EAN { get; set; }
    public string? ProductBrandName { get; set; }
    public string? Idno1 { get; set; }
    public string? Idno2 { get; set; }
    public string? Idno3 { get; set; }


    [SynchronizationAttribute]
    public Guid PriceTypeId { get; set; }

    [SynchronizationAttribute]
    public decimal Price { get; set; }

    [SynchronizationAttribute]
    public string? Currency { get; set; }

    [SynchronizationAttribute]
    public DateTime? DateValidFrom { get; set; }

    [SynchronizationAttribute]
    public DateTime? DateValidTo { get; set; }

    #endregion

    #region Validity

    /// <summary>
    /// Checks if record is valid in given date
    /// </summary>
    /// <param name="pDate">Date for check</param>
    /// <returns>true for valid</returns>
    public bool IsValid(DateTime pDate)
    {
        // The range check itself is the base IsDateValid; null bounds are passed unchanged, so
        // whether an open end counts as valid is decided there.
        return IsDateValid(pDate, this.DateValidFrom, this.DateValidTo);
    }

    #endregion

    #region Override Methods

    public override AtVO Clone(bool pCloneId)
    {
        ProductPriceVO c = new ProductPriceVO();
        // Without pCloneId, the copy keeps the new Guid created by the parameterless constructor.
        if (pCloneId)
        {
            c.Id = this.Id;
        }

        c.ProductId = this.ProductId;
        c.ProductName = this.ProductName;
        c.B2BActive = this.B2BActive;
        c.ProductCode = this.ProductCode;
        c.ProductBrandName = this.ProductBrandName;
        c.PriceTypeId = this.PriceTypeId;
        c.Price = this.Price;
        c.Currency = this.Currency;
        c.DateValidFrom = this.DateValidFrom;
        c.DateValidTo = this.DateValidTo;
        c.Idno1 = this.Idno1;
        c.Idno2 = this.Idno2;
        c.Idno3 = this.Idno3;
        c.EAN = this.EAN;

        return c;
    }

    #endregion
}
