using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Finance.Contract
{
    /// <summary>
    /// Defines the items that are going to be in the combobox for a CoField(that has a type as auto)
    /// </summary>
    public class CoFieldValueListItemVO : BaseVO
    {
        /// <summary>
        /// Label is shown to the user; Value is what gets stored when the item is picked.
        /// </summary>
        private string _label = "";
        private string _value = "";
        private int _sorder;

        #region constructors

        /// <summary>
        /// Fields keep their defaults: empty label and value, sort order 0.
        /// </summary>
        public CoFieldValueListItemVO()
        {

        }

        public CoFieldValueListItemVO(Guid pId)
        {
            Id = pId;
        }

        #endregion

        /// <summary> The text in the combobox </summary>
        public String Label
        {
            get { return _label; }
            set { _label = value; }
        }

        /// <summary> The value </summary>
        public String Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Back reference to the field that owns this item.
        /// </summary>
        public CoFieldVO COField { get; set; }

        /// <summary> How it's going to be sorted in the combobox </summary>
        public Int32 Sorder
        {
            // Items with equal Sorder have no defined relative order.
            get { return _sorder; }
            set { _sorder = value; }
        }
    }
}
