/*
 * Holds one cost-center group as a serializable value object built on BaseVO. It carries a
 * caption, a code, a company code, three extra identifiers, a corporate flag and an optional
 * parent group, which can form a chain of groups upward. Of the members declared here, only
 * Caption and No carry DataMember, and only No is marked IncludeInVOCompare. Clone returns a copy
 * that has its own clones of every ancestor group.
 */
using System;
using System.Runtime.Serialization;

namespace TelsaVio.Core.Values.Finance
{
    /// <summary>
    /// Содержит информацию за групоа материалино отговорни центрове на разходи
    /// </summary>
    [Serializable]
    [DataContract]
    public class CostCenterGroupVO : BaseVO
    {
        private bool _corporate = false;
        /// <summary>
        /// The string fields start as empty strings rather than null, so a new group's getters
        /// return a string until a caller assigns null.
        /// </summary>
        private string _caption = "";
        private string _no = "";
        private string _compCode = "";
        private string _idNo1 = "";
        private string _idNo2 = "";
        private string _idNo3 = "";
        /// <summary>
        /// Null means the group has no parent, and Clone then leaves the copy's parent null as
        /// well.
        /// </summary>
        private CostCenterGroupVO _parentGroup;

        public CostCenterGroupVO() { }

        public CostCenterGroupVO(Guid pId)
        {
            this.Id = pId;
        }

        [DataMember]
        public string Caption
        {
            get
            {
               return _caption;
            }
            set
            {
                _caption = value;
            }
        }

        public bool IsCorporate
        {
            get
            {
                return _corporate;
            }
            set
            {
                _corporate = value;
            }
        }

        [DataMember]
        [IncludeInVOCompare]
        public string No
        {
            get
            {
                return _no;
            }
            set
            {
                _no = value;
            }
        }

        public string CompanyCode
        {
            get
            {
                return _compCode;
            }
            set
            {
                _compCode = value;
            }
        }

        public string IdNo1
        {
            get
            {
                return _idNo1;
            }
            set
            {
                _idNo1 = value;
            }
        }

        public string IdNo2
        {
            get
            {
                return _idNo2;
            }
            set
            {
                _idNo2 = value;
            }
        }

        public string IdNo3
        {
            get
            {
                return _idNo3;
            }
            set
            {
                _idNo3 = value;
            }
        }

        public CostCenterGroupVO ParentGroup
        {
            get
            {
                return _parentGroup;
            }
            set
            {
                _parentGroup = value;
            }
        }

        /// <summary>
        /// DisplayName and ToString both return Caption, so a group shows by its caption wherever
        /// it is displayed or turned into a string.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return this.Caption;
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }
        /// <summary>
        /// No is upper-cased before the prefix test, so the check ignores case: "perns01" and
        /// "PERNS01" both give true. If No has been set to null, this throws
        /// NullReferenceException.
        /// </summary>
        public bool IsPersonCCG
        {
            get
            {
                return No.ToUpper().StartsWith("PERNS");
            }
        }
        /// <summary>
        /// Uses the same case-insensitive prefix test as IsPersonCCG, but checks for "LEK" instead.
        /// </summary>
        public bool IsProductCCG
        {
            get
            {
                return No.ToUpper().StartsWith("LEK");
            }
        }

        /// <summary>
        /// Calls the base Clone(newObj) first so BaseVO state is copied, then copies this type's
        /// own fields onto the new object.
        /// </summary>
        public CostCenterGroupVO Clone()
        {
            CostCenterGroupVO newObj = new CostCenterGroupVO();
            this.Clone(newObj);

            newObj.Caption = this.Caption;
            newObj.CompanyCode = this.CompanyCode;
            newObj.IdNo1 = this.IdNo1;
            newObj.IdNo2 = this.IdNo2;
            newObj.IdNo3 = this.IdNo3;
            newObj.IsCorporate = this.IsCorporate;
            newObj.IsCorporate = this.IsCorporate;
            newObj.No = this.No;

            // Calls Clone on the parent, which clones its own parent in turn, so the copy gets its
            // own ancestor chain and editing it leaves the source's parents unchanged.
            if (this.ParentGroup != null)
            {
                newObj.ParentGroup = this.ParentGroup.Clone();
            }
            return newObj;
        }

        /// <summary>
        /// Always returns the same fixed type number for this class, and the setter discards any
        /// value assigned to it.
        /// </summary>
        public override int BeTypeNumber 
        {
            get { return 701; }
            set { }
        }
    }
}
