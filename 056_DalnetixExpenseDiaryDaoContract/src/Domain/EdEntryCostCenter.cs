/*
 * Link row pairing one EdEntry with one CostCenter. IEdEntryCostCenterDao.SearchByEntry returns
 * these rows for an entry id.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    [Serializable]
    public class EdEntryCostCenter : BaseObject
    {
        public EdEntryCostCenter()
        {
            BeTypeNumber = 3011;
        }

        public virtual EdEntry EdEntry { get; set; }
        public virtual CostCenter CostCenter { get; set; }


    }
}
