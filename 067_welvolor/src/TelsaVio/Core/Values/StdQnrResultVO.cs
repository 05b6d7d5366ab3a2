/*
 * Holds one filled-in standard questionnaire: the questionnaire it answers, the questionnaires
 * offered, and the dates it was created, closed and completed. It also keeps completed and closed
 * flags, XML answer data, note text in plain and RTF form plus a NoteVO, and file attachments.
 * SyncName gives the fixed label "StdQnrResult", and the owning activity is kept out of XML
 * serialization.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TelsaVio.Core.Values
{
    public class StdQnrResultVO : BaseVO
    {
        public override string SyncName
        {
            get { return "StdQnrResult"; }
        }

        StdQuestionaireVO _qnr;
        /// <summary>
        /// Dates start at DateTime.MinValue, which the DateCompleted auto-property also has by
        /// default.
        /// </summary>
        private DateTime _dateCreated = DateTime.MinValue;
        private DateTime _dateClosed = DateTime.MinValue;
        private string _xmlData = "";
        private bool _completed;
        private bool _closed;
        private string _noteText = "";
        /// <summary>
        /// NoteText, NoteRtf and Note are stored separately; nothing here keeps them in step.
        /// </summary>
        private string _noteRtf = "";
        /// <summary>
        /// Note and the two lists start as new empty objects, so they stay non-null until a caller
        /// assigns null.
        /// </summary>
        private NoteVO _note = new NoteVO();
        private ArrayList _availableQuestionaires = new ArrayList();
        private List<BinaryDataVO> _Attachments = new List<BinaryDataVO>();

        public StdQnrResultVO()
        {
        }

        public StdQnrResultVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// XmlIgnore keeps XmlSerializer from writing Owner.
        /// </summary>
        [XmlIgnore]
        public ActivityVO Owner { get; set; }

        public StdQuestionaireVO StdQuestionaire
        {
            get { return _qnr; }
            set { _qnr = value; }
        }

        public ArrayList AvailableQuestionaires
        {
            get { return _availableQuestionaires; }
            set { _availableQuestionaires = value; }
        }

        public DateTime DateCreated
        {
            get { return _dateCreated; }
            set { _dateCreated = value; }
        }

        public DateTime DateClosed
        {
            get { return _dateClosed; }
            set { _dateClosed = value; }
        }

        public DateTime DateCompleted { get; set; }

        public string XmlData
        {
            get { return _xmlData; }
            set { _xmlData = value; }
        }

        public bool IsCompleted
        {
            get { return _completed; }
            set { _completed = value; }
        }

        public bool IsClosed
        {
            get { return _closed; }
            set { _closed = value; }
        }

        public string NoteText
        {
            get { return _noteText; }
            set { _noteText = value; }
        }

        public string NoteRtf
        {
            get { return _noteRtf; }
            set { _noteRtf = value; }
        }

        public NoteVO Note
        {
            get { return _note; }
            set { _note = value; }
        }

        public List<BinaryDataVO> Attachments
        {
            get
            {
                return this._Attachments;
            }

            set
            {
                this._Attachments = value;
            }
        }
    }
}
