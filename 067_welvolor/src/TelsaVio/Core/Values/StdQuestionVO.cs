/*
 * Represents one question of a standard questionnaire: its text, note, description, language and
 * answer type, its required and final flags, and numeric and length limits. It also holds the
 * answers offered, the one selected and a link to the next question. It can point to up to three
 * dynamic-field items, a dynamic-field group and a source item, and it carries a default value,
 * external ids and an untyped owner reference.
 */
using System.Collections;

namespace TelsaVio.Core.Values
{
    public class StdQuestionVO : BaseVO
    {
        /// <summary>
        /// Backed by a byte, so every type must stay within 0 to 255. The numbers are explicit, so
        /// new members need unused ones.
        /// </summary>
        public enum StdQuestionType : byte
        {
            WholeNumber = 0,
            DecimalNumber = 1,
            Text = 2,
            List = 3,
            ListView = 4,
            CheckList = 5,
            Date = 6,
            CLM = 7,
            SortingList = 8,
            BOOLEAN = 9,
            CHECKBOX = 10,
            MultipleChoice = 11,
            OrderedPicklistMultiAnswer = 12,
            PicklistMultiAnswer = 13,
            RankedMultipleChoice = 14,
            MenuList = 15,
            MultiSelection = 16,
            ManualEntryText = 17,
            Dropdown = 18
        }

        private int _no;
        private string _text = "";
        private string _note = "";
        private string _description = "";
        private bool _isAnswerRequired;
        /// <summary>
        /// A new question is Text rather than WholeNumber, even though WholeNumber is the enum's
        /// zero value.
        /// </summary>
        private StdQuestionType _type = StdQuestionType.Text;
        /// <summary>
        /// Answers is an untyped ArrayList that starts empty, so readers must cast each element.
        /// </summary>
        private ArrayList _answers = new ArrayList();
        /// <summary>
        /// SelectedAnswer is a separate reference; nothing here checks that it is one of the
        /// Answers.
        /// </summary>
        private StdAnswerVO _selAnswer;
        private Guid _nextQuestionId = Guid.Empty;
        /// <summary>
        /// The limits start at the full int range, Int32.MinValue to Int32.MaxValue, until they are
        /// assigned.
        /// </summary>
        private int _minValue = Int32.MinValue;
        private int _maxValue = Int32.MaxValue;
        private int _minCharCount = Int32.MinValue;
        private int _maxCharCount = Int32.MaxValue;
        private bool _showNote;
        private string _lang = "";
        /// <summary>
        /// These three fields hold DynFldItemVO objects, not ids, and are exposed as
        /// RelatedDynFldItem, RelatedDynFldItem1 and RelatedDynFldItem2.
        /// </summary>
        private DynFldItemVO _relDynFldItemId;
        private DynFldItemVO _relDynFldItemId1;
        private DynFldItemVO _relDynFldItemId2;
        private DynFldItemVO _sourceDynFldItem;
        private string _specKey = "";
        private DynFldGroupVO _relDynFldGroup;
        private bool _finalQuestion;
        /// <summary>
        /// Backs DefaultDynFldItemValue, can hold a value of any type, and starts as null.
        /// </summary>
        private object _dynFldItemValue;

        public StdQuestionVO()
        {
        }

        public StdQuestionVO(Guid pId)
        {
            Id = pId;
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

        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }

        public string Lang
        {
            get { return _lang; }
            set { _lang = value; }
        }

        /// <summary>
        /// Owner is typed only as IValueObject, so any value object can own the question.
        /// </summary>
        public IValueObject Owner { get; set; }

        /// <summary>
        /// ClmId is nullable, so an unset id is null rather than Guid.Empty; ClmQuestionId below is
        /// a string.
        /// </summary>
        public Guid? ClmId { get; set; }

        public string ClmQuestionId { get; set; }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public DynFldItemVO SourceDynFldItem
        {
            get { return _sourceDynFldItem; }
            set { _sourceDynFldItem = value; }
        }

        public string SpecKey
        {
            get { return _specKey; }
            set { _specKey = value; }
        }

        public bool IsAnswerRequired
        {
            get { return _isAnswerRequired; }
            set { _isAnswerRequired = value; }
        }

        public Guid NextQuestionId
        {
            get { return _nextQuestionId; }
            set { _nextQuestionId = value; }
        }

        public StdQuestionType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public ArrayList Answers
        {
            get { return _answers; }
            set { _answers = value; }
        }

        public StdAnswerVO SelectedAnswer
        {
            get { return _selAnswer; }
            set { _selAnswer = value; }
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

        public DynFldItemVO RelatedDynFldItem
        {
            get { return _relDynFldItemId; }
            set { _relDynFldItemId = value; }
        }

        public DynFldItemVO RelatedDynFldItem1
        {
            get { return _relDynFldItemId1; }
            set { _relDynFldItemId1 = value; }
        }

        public DynFldItemVO RelatedDynFldItem2
        {
            get { return _relDynFldItemId2; }
            set { _relDynFldItemId2 = value; }
        }

        public DynFldGroupVO RelatedDynFldGroup
        {
            get { return _relDynFldGroup; }
            set { _relDynFldGroup = value; }
        }

        public bool IsFinalQuestion
        {
            get { return _finalQuestion; }
            set { _finalQuestion = value; }
        }

        public object DefaultDynFldItemValue
        {
            get { return _dynFldItemValue; }
            set { _dynFldItemValue = value; }
        }

        /// <summary>
        /// TemplateKey is an auto-property that starts as null, unlike the string fields above,
        /// which start empty.
        /// </summary>
        public string TemplateKey { get; set; }
    }
}
