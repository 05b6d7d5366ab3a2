/*
 * Link record pairing a distributor with a template through raw Guid values rather than entity
 * references; new instances get type number 657.
 */
using System;
using Dalnetix.Core.Domain;
using Dalnetix.Common.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    [Serializable]
    public class ToTemplateDistributor : BaseObject
    {
        public ToTemplateDistributor()
        {
            BeTypeNumber = 657;
        }

        public virtual Guid Distributor { get; set; }
        public virtual Guid ToTemplate { get; set; }

    }
}
