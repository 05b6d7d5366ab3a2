using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

[Serializable]
[SynchronizationIdAttribute("Id")]
[EntityLocalizableKey("Product Stock Data")]
public class ProductStockVO : BEVO
{
    #region Constructors

    public ProductStockVO() : base()
    {
        this.Id = System.Guid.NewGuid();
    }

    public ProductStockVO(System.Guid pId) : base()
    {
        this.Id = pId;
    }

    #endregion

    #region Properties 

    /// <summary>
    /// ProductId is non-nullable, so an unset product is Guid.Empty. A null Stock means no amount
    /// was given, which differs from 0.
    /// </summary>
    [SynchronizationAttribute]
    public Guid ProductId { get; set; }

    [SynchronizationAttribute]
    public int? Stock { get; set; }

    #endregion

    #region Override Methods

    /// <summary>
    /// Tests if given date is between start date and end date of validity
    /// </summary>
    /// <param name="pDate">Date for testing</param>
    /// <returns>True for success</returns>
    public bool IsDateValid(DateTime pDate)
    {
        // Uses the inherited ValidFrom and ValidTo. Stock has no validity fields of its own.
        return this.IsDateValid(pDate, this.ValidFrom, this.ValidTo);
    }

    /// <summary>
    /// Tests if given date range intersects the validity range
    /// </summary>
    /// <param name="pDateFrom">Starting date</param>
    /// <param name="pDateTo">Ending date</param>
    /// <returns>True for success</returns>
    public bool IsDateValid(DateTime? pDateFrom, DateTime? pDateTo)
    {
        // The null bounds go to AreDateRangesIntersecting unchanged; how it treats an open end is
        // decided there.
        return AreDateRangesIntersecting(pDateFrom, pDateTo, ValidFrom, ValidTo);
    }

    /// <summary>
    /// Only Id, ProductId and Stock are set explicitly. Id is taken only with pCloneId.
    /// </summary>
    public override AtVO Clone(bool pCloneId)
    {
        ProductStockVO c = new ProductStockVO();
        if (pCloneId)
        {
            c.Id = this.Id;
        }
        c.ProductId = this.ProductId;
        c.Stock = this.Stock;
        return c;
    }

    #endregion
}
