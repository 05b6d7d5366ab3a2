/*
 * Holds a history entry for a contract field value, with the same value, label, field and contract
 * Guids as CoFieldValueVO plus the name of the changing user, synced as CoFieldValueHistory.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Finance.Contract
{
    public class CoValueHistoryVO : BaseVO
    {
        #region IValueObject NH Implementation
        /// <summary>
        /// It is a separate class, not a subclass of CoFieldValueVO, so a change to one set of
        /// fields has to be repeated in the other.
        /// </summary>
        public override string SyncName
        {
            get { return "CoFieldValueHistory"; }
        }
        #endregion

        /// <summary>
        /// Strings start empty and the Guids start as Guid.Empty; COField starts null.
        /// </summary>
        private string _value = "";
        private string _label = "";
        private System.Guid _idContract = Guid.Empty;
        private System.Guid _idCoType = Guid.Empty;
        private CoFieldVO _coField;

        #region Constructors

        public CoValueHistoryVO() { }

        /// <summary>
        /// Sets only Id; no base constructor with an argument is called.
        /// </summary>
        public CoValueHistoryVO(Guid pId)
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
        /// IdContract and IdCoType are bare Guids; the related contract and type are not held as
        /// objects.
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

        /// <summary> This is for CoFieldValueHistoryHistory page </summary>
        public String ChangeUserSortName { get; set; }
    }
}
