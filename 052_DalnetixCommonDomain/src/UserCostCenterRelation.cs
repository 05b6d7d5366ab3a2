/*
 * Relation between a user and a cost center; the empty constructor only calls the BeRelation one.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UserCostCenterRelation : BeRelation
    {
        public UserCostCenterRelation() : base()
        {
        }

        public virtual User User { get; set; }

        public virtual CostCenter CostCenter { get; set; }
    }
}
