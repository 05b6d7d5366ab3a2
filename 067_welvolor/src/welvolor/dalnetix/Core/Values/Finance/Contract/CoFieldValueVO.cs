/*
 * Holds one stored value of a contract field: the raw value, the label picked from a list, the
 * field definition and the Guids of the owning contract and contract type, synced under the name
 * CoFieldValue.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Finance.Contract
{
    public class CoFieldValueVO : BaseVO
    {
        #region IValueObject NH Implementation
        public override string SyncName
        {
            get { return "CoFieldValue"; }
        }
        #endregion

        /// <summary>
        /// Value and Label start empty and both Guids start as Guid.Empty, so an unset link reads
        /// as Guid.Empty rather than null.
        /// </summary>
        private string _value = "";
        private string _label = "";
        private System.Guid _idContract = Guid.Empty;
        private System.Guid _idCoType = Guid.Empty;
        /// <summary>
        /// The field definition starts null; CoFieldValueCondition reads Type and DisplayName
        /// through COField only after checking it for null.
        /// </summary>
        private CoFieldVO _coField;

        #region Constructors

        public CoFieldValueVO() { }

        public CoFieldValueVO(Guid pId)
        {
            Id = pId;
        }

        #endregion

        public String Value
        {
            set
            {
                _value = value;
            }
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// This is where we store the text that we got form combox selection
        /// </summary>
        public String Label
        {
            set
            {
                _label = value;
            }
            get
            {
                return _label;
            }
        }
        public CoFieldVO COField
        {
            set
            {
                _coField = value;
            }
            get
            {
                return _coField;
            }
        }

        /// <summary>
        /// The contract and contract type are held only as Guids, unlike COField, which holds the
        /// full object.
        /// </summary>
        public Guid IdContract
        {
            set
            {
                _idContract = value;
            }
            get
            {
                return _idContract;
            }
        }

        public Guid IdCoType
        {
            set
            {
                _idCoType = value;
            }
            get
            {
                return _idCoType;
            }
        }
    }
}
