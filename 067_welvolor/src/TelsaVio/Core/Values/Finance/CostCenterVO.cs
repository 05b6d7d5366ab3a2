/*
 * Holds one cost center as a serializable value object built on BaseVO. It carries a caption, a
 * code, PC, a business area, a company code, three extra identifiers, a responsible person, an
 * invoice point, corporate and virtual flags, and the group the cost center belongs to. Most
 * members are virtual, so a subclass can override them. Caption, No and Group are both DataMember
 * and IncludeInVOCompare members, which puts the group among the compared values. Clone produces a
 * copy whose group, and that group's whole parent chain, are cloned too.
 */
using System;
using System.Runtime.Serialization;

namespace TelsaVio.Core.Values.Finance
{
    /// <summary>
    /// Содержи информацията за отговорен център
    /// </summary>
    [Serializable]
    [DataContract]
    public class CostCenterVO : BaseVO
    {
        public CostCenterVO() { }

        public CostCenterVO(Guid pId)
        {
            this.Id = pId;
        }

        /// <summary>
        /// Reads the _caption field directly instead of the virtual Caption property, so a subclass
        /// that overrides Caption does not change what DisplayName returns.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return _caption;
            }
        }

        private bool _corporate = false;

        /// <summary>
        /// The group this cost center belongs to. It is null until assigned, and Clone then leaves
        /// the copy's group null too.
        /// </summary>
        private CostCenterGroupVO _group;

        /// <summary>
        /// The string fields start as empty strings rather than null, so their getters return a
        /// string until a caller assigns null.
        /// </summary>
        private string _caption = "";
        
        private string _no = "";

        private string _pc = "";

        private string _businessArea = "";

        private string _compCode = "";
        
        private string _idNo1 = "";
        
        private string _idNo2 = "";
        
        private string _idNo3 = "";

        private string _respPerson = "";

        private string _invoicePoint = "";

        [IncludeInVOCompare]
        [DataMember]
        public virtual string Caption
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

        public virtual bool IsCorporate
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
        public virtual string No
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

        public virtual string PC
        {
            get
            {
                return _pc;
            }
            set
            {
                _pc = value;
            }
        }

        public virtual string BusinessArea
        {
            get
            {
                return _businessArea;
            }
            set
            {
                _businessArea = value;
            }
        }

        public virtual string CompanyCode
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

        public virtual string IdNo1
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

        public virtual string IdNo2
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

        public virtual string IdNo3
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

        public virtual string ResponsiblePerson
        {
            get
            {
                return _respPerson;
            }
            set
            {
                _respPerson = value;
            }
        }

        public virtual string InvoicePoint
        {
            get
            {
                return _invoicePoint;
            }
            set
            {
                _invoicePoint = value;
            }
        }

        [DataMember]
        [IncludeInVOCompare]
        public virtual CostCenterGroupVO Group
        {
            get
            {
                return _group;
            }
            set
            {
                _group = value;
            }
        }

        /// <summary>
        /// An auto-property that starts as false.
        /// </summary>
        public bool IsVirtual
        {
            get;
            set;
        }

        /// <summary>
        /// The base Clone(newObj) runs first and copies BaseVO state, then the group is cloned
        /// through CostCenterGroupVO.Clone and the scalar fields are copied over.
        /// </summary>
        public virtual CostCenterVO Clone()
        {
            CostCenterVO newObj = new CostCenterVO();
            this.Clone(newObj);

            // The null check matters because calling CostCenterGroupVO.Clone on a null group would
            // throw.
            if (this.Group != null)
            {
                newObj.Group = this.Group.Clone();
            }
            newObj.BusinessArea = this.BusinessArea;
            newObj.Caption = this.Caption;
            newObj.CompanyCode = this.CompanyCode;
            newObj.IdNo1 = this.IdNo1;
            newObj.IdNo2 = this.IdNo2;
            newObj.IdNo3 = this.IdNo3;
            newObj.InvoicePoint = this.InvoicePoint;
            newObj.IsCorporate = this.IsCorporate;
            newObj.IsCorporate = this.IsCorporate;
            newObj.No = this.No;
            newObj.PC = this.PC;
            newObj.ResponsiblePerson = this.ResponsiblePerson;
            return newObj;
        }

        /// <summary>
        /// Always returns the same fixed type number for this class, and the setter ignores any
        /// value assigned to it.
        /// </summary>
        public override int BeTypeNumber 
        {
            get { return 700; }
            set { }
        }
    }
}
