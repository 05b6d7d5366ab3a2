/*
 * Relation value object linking a user to a cost center. Its display name comes from the cost
 * center, and a nested comparer sorts these relations by that name.
 */
using System.Collections;
using TelsaVio.Core.Values.Finance;

namespace TelsaVio.Core.Values
{
    public class BERelationCCALLOCVO : BERelationVO {
        private UserVO _user;
        private CostCenterVO _costCenter;

        public BERelationCCALLOCVO()
            : base()
        {
        }

        public BERelationCCALLOCVO(System.Guid pId) {
            Id = pId;
        }

        public CostCenterVO CostCenter {
            get {
                return _costCenter;
            }
            set {
                _costCenter = value;
            }
        }

        public UserVO User {
            get {
                return _user;
            }
            set {
                _user = value;
            }
        }

        public override string DisplayName {
            get {
                return _costCenter == null ? "(no costcenter)" : _costCenter.DisplayName;
            }
        }

        public override string ToString() {
            return DisplayName;
        }

        /// <summary>
        /// RelType and CostCenter are replaced by their own Clone results after base.Clone has
        /// filled in inherited state; User is shared by reference.
        /// </summary>
        public BERelationCCALLOCVO Clone() {
            var clone = new BERelationCCALLOCVO(Id);
            base.Clone(clone);
            if (RelType != null) clone.RelType = RelType.Clone();
            if (CostCenter != null) clone.CostCenter = CostCenter.Clone();
            if (User != null) clone.User = User;
            return clone;
        }

        /// <summary>
        /// Casts both arguments, so anything other than BERelationCCALLOCVO throws
        /// InvalidCastException. Names are compared with culture-sensitive string comparison, so
        /// "(no costcenter)" placeholders sort among the real names.
        /// </summary>
        public class DisplayNameSortComparer : IComparer {

            public int Compare(object o1, object o2) {
                BERelationCCALLOCVO v1 = (BERelationCCALLOCVO)o1;
                BERelationCCALLOCVO v2 = (BERelationCCALLOCVO)o2;
                return v1.DisplayName.CompareTo(v2.DisplayName);
            }
        }
    }
}
