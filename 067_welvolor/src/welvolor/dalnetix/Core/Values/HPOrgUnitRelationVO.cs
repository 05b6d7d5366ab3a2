/*
 * Links an object identified by HPObjectId to an organisational unit, keeping the unit's Guid and
 * a text OrgUnit side by side.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class HPOrgUnitRelationVO : BaseVO
    {
        public HPOrgUnitRelationVO()
        {
        }

        public HPOrgUnitRelationVO(Guid pId)
        {
            Id = pId;
        }

        public Guid HPObjectId { get; set; }

        public Guid OrgUnitId { get; set; }

        public string OrgUnit { get; set; }
    }
}
