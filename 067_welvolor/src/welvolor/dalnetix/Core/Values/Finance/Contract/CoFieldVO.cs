/*
 * Describes a contract field definition: its text defaults, type, list of selectable items,
 * validation and write-through types, mandatory and editable flags, and history settings. Most
 * string members are backed by fields initialised to empty strings, so reading them before any
 * assignment gives an empty string rather than null.
 */
using TelsaVio.Core.Values.Finance.Contract;
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Finance.Contract
{
    /// <summary>
    /// Defines the fields that are going to be displayed on the contract(you can either bind any of those fields to db or not).<br />
    /// There's also a field GroupBox that will show to which group will it belong(if not filled - that means it will go to "CF" group)
    /// </summary>
    public class CoFieldVO : BaseVO
    {
        private string _displayName = "";
        private string _placeHolder = "";

        private String _type = "";
        private String _defaultValue = "";
        /// <summary>
        /// Starts as an empty list so callers can add items straight away; the setter accepts any
        /// list, null included.
        /// </summary>
        private List<CoFieldValueListItemVO> _valueListItems = new List<CoFieldValueListItemVO>();

        private Boolean _loadFromPrevious = false;
        private UserProfileItemVO _UPItem;

        /// <summary>
        /// The parameterless constructor leaves identity to the base class; the Guid overload
        /// forwards pId to the base constructor.
        /// </summary>
        public CoFieldVO() { } public CoFieldVO(Guid pId) : base(pId) { }

        public String DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public String PlaceHolder
        {
            get { return _placeHolder; }
            set { _placeHolder = value; }
        }

        public String Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public String DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public Boolean LoadFromPrevious
        {
            get { return _loadFromPrevious; }
            set { _loadFromPrevious = value; }
        }

        public List<CoFieldValueListItemVO> ValueListItems
        {
            get { return _valueListItems; }
            set { _valueListItems = value; }
        }

        /// <summary>
        /// ValidationType and WriteThroughType have no initialiser and are null until assigned.
        /// </summary>
        public CoValidationTypeVO ValidationType { get; set; }

        public CoWriteThroughTypeVO WriteThroughType { get; set; }

        /// <summary>
        /// Key also starts as an empty string, so an unset key equals String.Empty.
        /// </summary>
        String _Key = "";
        public String Key
        {
            get
            {
                return _Key;
            }
            set
            {
                _Key = value;
            }
        }

        Boolean _isMandatory = false;
        public Boolean IsMandatory
        {
            get
            {
                return _isMandatory;
            }
            set
            {
                _isMandatory = value;
            }
        }

        // DataSync
        Boolean _logHistory = false;
        public Boolean LogHistory
        {
            get
            {
                return _logHistory;
            }
            set
            {
                _logHistory = value;
            }
        }

        /// <summary>
        /// Null in either history limit means no value was set; 0 is a distinct, explicit value.
        /// </summary>
        Int32? _historyInMonths = null;
        public Int32? HistoryInMonths
        {
            get
            {
                return _historyInMonths;
            }
            set
            {
                _historyInMonths = value;
            }
        }

        Int32? _historyItemCount = null;
        public Int32? HistoryItemCount
        {
            get
            {
                return _historyItemCount;
            }
            set
            {
                _historyItemCount = value;
            }
        }

        /// <summary>
        /// Editable defaults to false, like IsMandatory, LogHistory and LoadFromPrevious.
        /// </summary>
        public Boolean Editable { get; set; } = false;

        public UserProfileItemVO UPItem
        {
            get { return _UPItem; }
            set { _UPItem = value; }
        }

        /// <summary>
        /// Unlike the other strings, GroupBox defaults to null, so callers test for null rather
        /// than for empty.
        /// </summary>
        public String GroupBox { get; set; } = null;
    }
}
