/*
 * Represents one item in a standard group. It holds the item's text, number, raw value, price,
 * note, answer type and whether an answer is required. It also holds numeric and length limits, a
 * note flag, the Guid of a linked dynamic-field item and a product id. It may reference its
 * StdGroupVO, and its DisplayName is the text.
 */
namespace TelsaVio.Core.Values
{
    public class StdItemVO : BaseVO
    {
        /// <summary>
        /// Backed by a byte; NotSpecified is also the type of a new item.
        /// </summary>
        public enum StdItemType : byte { NotSpecified = 0, Text = 1, Numeric = 2,
        BOOLEAN = 3 }

        private int _no;
        private object _value;
        private StdGroupVO _group;
        private bool _isAnswerRequired;
        private StdItemType _type;
        private bool _showNote;
        private string _text = "";
        private string _note = "";
        /// <summary>
        /// Price starts as double.NaN when unset. Test it with double.IsNaN, because NaN compares
        /// unequal to every value, itself included.
        /// </summary>
        private double _price = double.NaN;
        /// <summary>
        /// The limits start at the full int range until they are assigned.
        /// </summary>
        private int _minValue = Int32.MinValue;
        private int _maxValue = Int32.MaxValue;
        private int _minCharCount = Int32.MinValue;
        private int _maxCharCount = Int32.MaxValue;
        private Guid _relDynFldItemId = Guid.Empty;

        public StdItemVO()
        {
        }

        public StdItemVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Sets only the back reference; the item is not put into the group's Items list here.
        /// </summary>
        public StdItemVO(StdGroupVO pGroup)
        {
            _group = pGroup;
        }

        public StdItemVO(Guid pId, StdGroupVO pGroup)
        {
            Id = pId;
            _group = pGroup;
        }

        public override string DisplayName
        {
            get
            {
                return _text;
            }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public int No
        {
            get { return _no; }
            set { _no = value; }
        }

        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public StdGroupVO Group
        {
            get { return _group; }
            set { _group = value; }
        }

        public double Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }

        public bool IsAnswerRequired
        {
            get { return _isAnswerRequired; }
            set { _isAnswerRequired = value; }
        }

        public StdItemType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public int MinValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }

        public int MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        public int MinCharCount
        {
            get
            {
                return this._minCharCount;
            }

            set
            {
                this._minCharCount = value;
            }
        }

        public int MaxCharCount
        {
            get
            {
                return this._maxCharCount;
            }

            set
            {
                this._maxCharCount = value;
            }
        }

        public bool ShowNote
        {
            get { return _showNote; }
            set { _showNote = value; }
        }

        /// <summary>
        /// Holds a Guid that starts as Guid.Empty, not a DynFldItemVO object.
        /// </summary>
        public Guid RelatedDynFldItem
        {
            get { return _relDynFldItemId; }
            set { _relDynFldItemId = value; }
        }

        /// <summary>
        /// ProductID is an auto-property that defaults to Guid.Empty.
        /// </summary>
        public Guid ProductID { get; set; }
    }
}
