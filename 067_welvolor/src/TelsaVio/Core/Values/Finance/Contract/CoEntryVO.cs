/*
 * Holds one numbered money entry of a contract, with its amount, proposed amount, currency, due
 * date, cost center and amount-for type, linked to the contract through ContractId. Only the
 * members marked DataMember take part in data contract serialization. Entries can be ordered by No
 * through the nested comparer, and Clone gives a shallow copy with an empty Id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using System.Runtime.Serialization;

using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Values.Finance.Contract
{
    [DataContract]
    public class CoEntryVO : BaseVO
    {
        /// <summary>
        /// A new entry starts with an empty contract id, no cost center or amount-for type, empty
        /// texts, a MinValue due date and zero numbers.
        /// </summary>
        private Guid _contractId = Guid.Empty;
        private CoEntryAmountForVO _amountFor = null;
        private CostCenterVO _costCenter = null;
        private string _currency = string.Empty;

        private string _amountDesc = string.Empty;
        private DateTime _dueDate = DateTime.MinValue;

        private int _no = 0;
        private double _amount = 0;
        private double _amountProposed = 0;

        public override string SyncName
        {
            get
            {
                return "CoEntry"; //Dont change syncname
            }
        }

        public CoEntryVO() {
        }
        public CoEntryVO(Guid pId) {
            this.Id = pId;
        }

        #region Properties
        [DataMember]
        public Guid ContractId
        {
            get { return _contractId; }
            set { _contractId = value; }
        }
        
        [DataMember]
        public CostCenterVO CostCenter 
        {
            get { return _costCenter; }
            set { _costCenter = value; }
        }

        #region Inject OLD CostCenter VO

        /// <summary>
        /// These read and write straight into the CostCenterVO object, so they throw
        /// NullReferenceException while CostCenter is null.
        /// </summary>
        public string CostCenterCompanyCode
        {
            get { return _costCenter.CompanyCode; }
            set { _costCenter.CompanyCode = value; }
        }
        public string CostCenterNo
        {
            get { return _costCenter.No; }
            set { _costCenter.No = value; }
        }
        public string CostCenterCaption
        {
            get { return _costCenter.Caption; }
        }
        #endregion

        [DataMember]
        public int No
        {
            get { return _no; }
            set { _no = value; }
        }
        

        [DataMember]
        public double Amount
        {
            get { return _amount; }
            set {
                _amount = value;
            }
        }

        [DataMember]
        public string Currency
        {
            get
            {
               return _currency;
            }
            set { _currency = value; }
        }
    
        /// <summary>
        /// It is not a DataMember, so the deleted flag is left out of data contract serialization.
        /// </summary>
        public bool IsDeleted
        {
            set
            {
                this.isDeleted = value;
            }
            get
            {
                return this.isDeleted;
            }
        }
        

        public CoEntryAmountForVO AmountFor
        {
            get { return _amountFor; }
            set { _amountFor = value; }
        }

        /// <summary>
        /// Throws NullReferenceException while AmountFor is null.
        /// </summary>
        public string AmountForDisplayName
        {
            get { return _amountFor.DisplayName; }
        }

        public double AmountProposed
        {
            get { return _amountProposed; }
            set { _amountProposed = value; }
        }

        public string AmountDesc
        {
            get { return _amountDesc; }
            set { _amountDesc = value; }
        }

        public DateTime DueDate
        {
            get { return _dueDate; }
            set { _dueDate = value; }
        }

        private bool isDeleted = false;

        #region Miscellaneous
        /// <summary>
        /// Always reports 3105 and ignores any assignment.
        /// </summary>
        public override int BeTypeNumber
        {
            get
            {
                return 3105;
            }
            set
            {
            }
        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly, so the clone shares its CostCenter and
        /// AmountFor objects with this entry; only Id is cleared to Guid.Empty.
        /// </summary>
        public CoEntryVO Clone()
        {
            CoEntryVO clone = (CoEntryVO)this.MemberwiseClone();
            clone.Id = Guid.Empty;

            return clone;
        }
        #endregion


        #endregion

        #region "Sort Compare Class"
        public class CoEntrySortComparer : IComparer
        {
            #region IComparer Members

            /// <summary>
            /// Both arguments are cast, so an object that is not a CoEntryVO throws
            /// InvalidCastException, and a null argument fails when No is read. The order is
            /// ascending by No: entries numbered 2 and 5 compare as negative, so 2 comes first.
            /// </summary>
            public int Compare(object o1, object o2)
            {
                CoEntryVO host1 = (CoEntryVO)o1;
                CoEntryVO host2 = (CoEntryVO)o2;
                return host1.No.CompareTo(host2.No);
            }

            #endregion
        }

        #endregion
    }
}
