/*
 * Links an org unit, a person type and a group as one relation; all three references start null
 * and nothing here requires them to be set.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class OrgUnitPersonTypeGroupRelationVO : BaseVO
    {
        public OrgUnitPersonTypeGroupRelationVO() : base()
        {
            
        }

        public OrgUnitPersonTypeGroupRelationVO(Guid id) : base(id)
        {
            
        }

        public OrgUnitVO OrgUnit { get; set; }
        public PersonTypeVO PersonType { get; set; }
        public GroupVO Group { get; set; }
    }
}
