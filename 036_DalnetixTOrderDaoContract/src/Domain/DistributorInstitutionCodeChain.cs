/*
 * Pairs a distributor and one of its customer codes with a free-text Chain value, as a
 * serializable domain object whose constructor sets BeTypeNumber 5012 and whose properties are all
 * virtual.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    /// <summary>
    /// Kod zákazníka distribútora - reertiazec.
    /// </summary>
    [Serializable]
    public class DistributorInstitutionCodeChain : BaseObject
    {
        #region CTor.

        /// <summary>
        /// Konštruktor.
        /// </summary>
        public DistributorInstitutionCodeChain()
        {
            BeTypeNumber = 5012;
        }

        #endregion CTor.

        #region Properties

        public virtual Distributor Distributor { get; set; }

        /// <summary>
        /// Kod institúcie distribútora
        /// </summary>
        public virtual string CustomerCode { get; set; }

        /// <summary>
        /// Chain is a plain string. Unlike DistributorInstitutionCode, this class holds no
        /// Institution reference, so the customer code is the only link to a customer.
        /// </summary>
        public virtual string Chain { get; set; }

        #endregion Properties
    }
}
