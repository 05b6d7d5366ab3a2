/*
 * Relation value object linking a person to an organisational unit, with a
 * HideInWinClientOrgStructure flag and a display name taken from the unit, or a placeholder when
 * no unit is set.
 */
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Values
{
    public class BEOrgUnitVO : BERelationVO {
        private PersonVO _person;
        private OrgUnitVO _orgUnit;

        public BEOrgUnitVO()
        {
        }

        public BEOrgUnitVO(System.Guid pId)
        {
            Id = pId;
        }

        [IncludeInVOCompare]
        public OrgUnitVO OrgUnit
        {
            get
            {
                return _orgUnit;
            }
            set
            {
                _orgUnit = value;
            }
        }

        public PersonVO Person
        {
            get
            {
                return _person;
            }
            set
            {
                _person = value;
            }
        }

        public bool HideInWinClientOrgStructure
        {
            get; set;
        }

        /// <summary>
        /// The constructor sets Id through BaseVO's setter, and base.Clone fills in inherited state
        /// before RelType and OrgUnit are replaced by their own Clone results. Person is shared by
        /// reference, and HideInWinClientOrgStructure is not assigned here.
        /// </summary>
        public BEOrgUnitVO Clone() {
            var clone = new BEOrgUnitVO(Id);
            base.Clone(clone);
            if (RelType != null) clone.RelType = RelType.Clone();
            if (OrgUnit != null) clone.OrgUnit = OrgUnit.Clone();
            clone.Person = Person;
            return clone;
        }

        /// <summary>
        /// A missing org unit gives "(no orgunit)", and ToString returns the same text.
        /// </summary>
        public override string DisplayName {
            get {
                return _orgUnit == null ? "(no orgunit)" : _orgUnit.DisplayName;
            }
        }

        public override string ToString() {
            return DisplayName;
        }

        public override bool Equals(object obj) {
            return base.Equals(obj);
        }
    }
}
