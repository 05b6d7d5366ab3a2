/*
 * Relation linking a UserVO to an OrgUnitVO, with nullable ValidFrom and ValidTo dates.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class BEOrgUnitUserVO : BERelationVO
    {
        public OrgUnitVO OrgUnit { get; set; }
        public UserVO User { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
    }
}
