/*
 * Holds a serializable stock quantity for one institution and one product, keyed by raw Guid
 * identifiers instead of entity references. The amount is kept in Kusy as a decimal, so fractional
 * quantities fit.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain;

[Serializable]
public class OpeStockInfo : BaseObject
{

    #region Constructors and destructors

    public OpeStockInfo()
    {
    }

    #endregion

    #region Properties

    public virtual Guid InstitutionId { get; set; }

    public virtual Guid ProductId { get; set; }

    /// <summary>
    ///     Množstvo zásoby vyjadrené v kusoch.
    /// </summary>
    public virtual decimal Kusy { get; set; }

    #endregion
}
