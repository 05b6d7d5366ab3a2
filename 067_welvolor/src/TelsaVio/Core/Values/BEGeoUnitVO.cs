/*
 * Relation value object linking a person to a geographic unit; its display name comes from the
 * unit, or is a placeholder when no unit is set.
 */
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Values
{
    public class BEGeoUnitVO : BERelationVO {
        private PersonVO _person;
        private GeoUnitVO _geoUnit;

        public BEGeoUnitVO() {
        }

        public BEGeoUnitVO(System.Guid pId) {
            Id = pId;
        }

        [IncludeInVOCompare]
        public GeoUnitVO GeoUnit {
            get {
                return _geoUnit;
            }
            set {
                _geoUnit = value;
            }
        }

        public PersonVO Person {
            get {
                return _person;
            }
            set {
                _person = value;
            }
        }

        public override bool Equals(object obj) {
            return base.Equals(obj);
        }

        /// <summary>
        /// The constructor sets Id through BaseVO's setter, and base.Clone fills in inherited state
        /// first. RelType and GeoUnit are then replaced by their own Clone results, while Person is
        /// shared by reference.
        /// </summary>
        public BEGeoUnitVO Clone() {
            var clone = new BEGeoUnitVO(Id);
            base.Clone(clone);
            if (RelType != null) clone.RelType = RelType.Clone();
            if (GeoUnit != null) clone.GeoUnit = GeoUnit.Clone();
            clone.Person = Person;
            return clone;
        }

        /// <summary>
        /// Never null from this class: a missing unit gives "(no geounit)", and ToString returns
        /// the same text.
        /// </summary>
        public override string DisplayName {
            get {
                return _geoUnit == null ? "(no geounit)" : _geoUnit.DisplayName;
            }
        }

        public override string ToString() {
            return DisplayName;
        }
    }
}
