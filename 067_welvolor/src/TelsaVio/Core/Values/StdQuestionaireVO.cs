/*
 * Describes a standard questionnaire: its key, name and description, an active date range and
 * active flag, and the org units, specializations, activity types, generic types and person or
 * institution types it targets. It also holds XML data, mandatory and closed flags, frequencies,
 * whether unanswered questions and attachments are allowed, its type and a sort order. Result and
 * ResultOwner link it to one filled-in result and that result's activity, and both are left out of
 * XML serialization.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Values
{
    public class StdQuestionaireVO : BaseVO
    {
        private string _key = "";
        private string _name = "";
        private string _descr = "";
        /// <summary>
        /// Both ends of the active range start at DateTime.MinValue until they are assigned.
        /// </summary>
        private DateTime _dateActiveFrom = DateTime.MinValue;
        private DateTime _dateActiveTo = DateTime.MinValue;
        /// <summary>
        /// The targeting lists are untyped ArrayLists that start empty, so readers must cast each
        /// element.
        /// </summary>
        private ArrayList _orgUnits = new ArrayList();
        private ArrayList _specializations = new ArrayList();
        private ArrayList _activityTypes = new ArrayList();
        private ArrayList _genericTypes = new ArrayList();
        private string _xmlData = "";
        /// <summary>
        /// A new questionnaire starts active, while mandatory, closed and the two allow flags start
        /// false.
        /// </summary>
        private bool _active = true;
        private ArrayList _personInstitutionTypes = new ArrayList();
        private bool _mandatory;
        private bool _closed;
        /// <summary>
        /// Frequency holds plain strings and starts as an empty list.
        /// </summary>
        private List<string> _frequency = new List<string>();
        private bool _allowNonAnsweredQuestions;
        private bool _AllowAddingAttachments;
        private StdQuestionaireTypeVO stdQnrType;

        public StdQuestionaireVO()
        {
        }

        public StdQuestionaireVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Shows the name; Key is kept separately.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return _name;
            }
        }

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _descr; }
            set { _descr = value; }
        }

        public DateTime DateActiveFrom
        {
            get { return _dateActiveFrom; }
            set { _dateActiveFrom = value; }
        }

        public DateTime DateActiveTo
        {
            get { return _dateActiveTo; }
            set { _dateActiveTo = value; }
        }

        public ArrayList OrgUnits
        {
            get { return _orgUnits; }
            set { _orgUnits = value; }
        }

        public ArrayList Specializations
        {
            get { return _specializations; }
            set { _specializations = value; }
        }

        public ArrayList ActivityTypes
        {
            get { return _activityTypes; }
            set { _activityTypes = value; }
        }

        public ArrayList GenericTypes
        {
            get { return _genericTypes; }
            set { _genericTypes = value; }
        }

        public string XmlData
        {
            get { return _xmlData; }
            set { _xmlData = value; }
        }

        public bool IsActive
        {
            get { return _active; }
            set { _active = value; }
        }

        public bool IsMandatory
        {
            get { return _mandatory; }
            set { _mandatory = value; }
        }

        public bool IsClosed
        {
            get { return _closed; }
            set { _closed = value; }
        }

        public bool AllowNonAnsweredQuestions
        {
            get
            {
                return _allowNonAnsweredQuestions;
            }

            set
            {
                _allowNonAnsweredQuestions = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps XmlSerializer from writing Result and ResultOwner, so both are null
        /// after an XML round trip.
        /// </summary>
        [XmlIgnore]
        public StdQnrResultVO Result { get; set; }

        [XmlIgnore]
        public ActivityVO ResultOwner { get; set; }


        public ArrayList PersonInstitutionTypes
        {
            get { return _personInstitutionTypes; }
            set { _personInstitutionTypes = value; }
        }

        public List<string> Frequency { get => _frequency; set => _frequency = value; }
        public bool AllowAddingAttachments { get => _AllowAddingAttachments; set => _AllowAddingAttachments = value; }
        public StdQuestionaireTypeVO StdQnrType { get => stdQnrType; set => stdQnrType = value; }
        /// <summary>
        /// Sorder is an auto-property that defaults to 0; nothing here orders by it.
        /// </summary>
        public int Sorder { get; set; }
    }
}
