/*
 * Represents one answer option of a standard question: its text and description, an optional raw
 * Value, number and sort fields, numeric and length limits, a link to the next question, ids of
 * saved dynamic-field values and a selected flag. It can hold a back reference to its
 * StdQuestionVO. Text falls back to the Value's string when no text was given.
 */
namespace TelsaVio.Core.Values
{
    public class StdAnswerVO : BaseVO
    {
        private int _no;
        private bool _finalQuestion;
        private object _value;
        private StdQuestionVO _question;
        private bool _selected;
        private string _text = "";
        private string _description = "";
        /// <summary>
        /// This and the two saved-value ids start as Guid.Empty until they are assigned.
        /// </summary>
        private Guid _nextQuestionId = Guid.Empty;
        private Guid _savedDynFldItemValueId = Guid.Empty;
        private Guid _savedDynFldUserItemValueId = Guid.Empty;
        /// <summary>
        /// The limits start at the full int range, Int32.MinValue to Int32.MaxValue, until they are
        /// assigned.
        /// </summary>
        private int _minValue = Int32.MinValue;
        private int _maxValue = Int32.MaxValue;
        private int _minCharCount = Int32.MinValue;
        private int _maxCharCount = Int32.MaxValue;
        private string _noteText = "";
        private Guid _uniqueGroupId = Guid.Empty;

        public StdAnswerVO()
        {
        }

        public StdAnswerVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Sets only the back reference; the answer is not added to the question's Answers list
        /// here.
        /// </summary>
        public StdAnswerVO(StdQuestionVO pQuestion)
        {
            _question = pQuestion;
        }

        public StdAnswerVO(Guid pId, StdQuestionVO pQuestion)
        {
            Id = pId;
            _question = pQuestion;
        }

        /// <summary>
        /// Returns the raw text, without the Value fallback that Text applies.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return _text;
            }
        }

        public Guid SavedDynFldItemValueId
        {
            get { return _savedDynFldItemValueId; }
            set { _savedDynFldItemValueId = value; }
        }

        public Guid SavedDynFldUserItemValueId
        {
            get { return _savedDynFldUserItemValueId; }
            set { _savedDynFldUserItemValueId = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Text
        {
            get
            {
                // Only an exactly empty text with a non-null Value falls back: Value 5 with text
                // "" gives "5". If Value is non-null and Text has been set to null, this line
                // throws, because Equals is called on the text.
                if (_value != null && _text.Equals(""))
                {
                    return _value.ToString();
                }
                else
                    return _text;
            }
            set { _text = value; }
        }

        public int No
        {
            get { return _no; }
            set { _no = value; }
        }

        public Guid NextQuestionId
        {
            get { return _nextQuestionId; }
            set { _nextQuestionId = value; }
        }

        public object Value
        {
            get { return _value; }
            set { _value = value; }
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

        public StdQuestionVO Question
        {
            get { return _question; }
            set { _question = value; }
        }

        public string NoteText
        {
            get { return _noteText; }
            set { _noteText = value; }
        }

        public bool IsFinalQuestion
        {
            get { return _finalQuestion; }
            set { _finalQuestion = value; }
        }

        public Guid UniqueGroupId
        {
            get { return _uniqueGroupId; }
            set { _uniqueGroupId = value; }
        }

        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        /// <summary>
        /// Sorder is an auto-property separate from No; this class sets neither.
        /// </summary>
        public int Sorder { get; set; }
    }


}
