/*
 * Pairs a distributor with a profile through two plain Guid identifiers rather than object
 * references, in a serializable domain object whose constructor sets no BeTypeNumber.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain;

[Serializable]
public class DistributorProfileMapping : BaseObject
{

    #region Constructors and destructors

    public DistributorProfileMapping()
    {
    }

    #endregion

    #region Properties

    public virtual Guid DistributorId { get; set; }

    public virtual Guid ProfileId { get; set; }

    #endregion
}
