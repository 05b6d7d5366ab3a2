/*
 * Records a preferred type for an org unit by pairing two Guids, OrgUnitId and TypeId, without
 * object references.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class OrgUnitPreferredTypeVO : BaseVO
    {

        public OrgUnitPreferredTypeVO() : base()
        {
        }

        public OrgUnitPreferredTypeVO(Guid id)
            : base(id)
        {
        }

        public Guid OrgUnitId { get; set; }

        public Guid TypeId { get; set; }
    }
}
