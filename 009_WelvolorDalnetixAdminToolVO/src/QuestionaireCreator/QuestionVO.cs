/*
 * One question of a questionnaire: its text, input type, limits, branching target, answers,
 * targeted dynamic fields and an optional related field group. All three constructors start with
 * SpecKey "None", Type "Text" and empty answer and field lists. Clone copies the question and each
 * of its answers by calling AnswerVO.Clone with the same pCloneID. QuestionaireVO.Clone relies on
 * this when it copies a whole questionnaire and remaps its links.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System.ComponentModel;
using Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator
{
    public class QuestionVO
    {
        private Guid id;
        private string name;
        private string type;
        private bool isMandatory;
        private bool showNote;
        private string specKey;
        private Guid nextQuestionId;
        private string nextQuestionName;
        private List<DFItemVO> targetDynFields;
        private bool final;
        private List<AnswerVO> answers;
        private string templateKey;

        /// <summary>
        /// The same defaults are set in every constructor, so a new default has to be added to all
        /// three or the constructors will disagree.
        /// </summary>
        public QuestionVO()
        {
            id = Guid.NewGuid();
            specKey = "None";
            type = "Text";
            targetDynFields = new List<DFItemVO>();
            answers = new List<AnswerVO>();
        }
        public QuestionVO(string pName)
        {
            id = Guid.NewGuid();
            name = pName;
            specKey = "None";
            type = "Text";
            targetDynFields = new List<DFItemVO>();
            answers = new List<AnswerVO>();
        }
        public QuestionVO(Guid pId, string pName)
        {
            id = pId;
            name = pName;
            specKey = "None";
            type = "Text";
            targetDynFields = new List<DFItemVO>();
            answers = new List<AnswerVO>();
        }
        public int QuestionNumber { get; set; }
        public Guid CLMId { get; set; }
        public string CLMQuestionKey { get; set; }
        public int? MinValue { get; set; }
        public int? MaxValue { get; set; }
        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public int Number { get; set; }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public bool IsMandatory
        {
            get { return isMandatory; }
            set { isMandatory = value; }
        }

        public bool ShowNote
        {
            get { return showNote; }
            set { showNote = value; }
        }

        public string SpecKey
        {
            get { return specKey; }
            set { specKey = value; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public int NextQuestion { get; set; }
        
        public Guid NextQuestionId
        {
            get { return nextQuestionId; }
            set { nextQuestionId = value; }
        }

        public string NextQuestionName
        {
            get
            {
                if (nextQuestionName == null)
                    return string.Empty;
                return nextQuestionName;
            }
            set
            {
                nextQuestionName = value;
            }
        }

        /// <summary>
        /// Unlike the AnswerVO getter, this one does not create the list on demand. It stays
        /// non-null only as long as nobody assigns null.
        /// </summary>
        public List<DFItemVO> TargetDynFields
        {
            get { return targetDynFields; }
            set { targetDynFields = value; }
        }
        public DFGroupVO RelDFGroup { get; set; }

        public bool IsFinal
        {
            get { return final; }
            set { final = value; }
        }

        public List<AnswerVO> Answers
        {
            get { return answers; }
            set { answers = value; }
        }

        public string TemplateKey
        {
            get { return templateKey; }
            set { templateKey = value; }
        }
        

        /// <summary>
        /// Answers are cloned first into the empty list the constructor made, and each keeps or
        /// drops its Id according to the same pCloneID. Number and NextQuestion are not copied and
        /// stay 0.
        /// </summary>
        public QuestionVO Clone(bool pCloneID)
        {
            QuestionVO newQuestion = new QuestionVO();
            foreach (AnswerVO answer in Answers)
            {
                newQuestion.Answers.Add(answer.Clone(pCloneID));
            }
            if (pCloneID)
                newQuestion.id = id;
            newQuestion.NextQuestionId = NextQuestionId;
            newQuestion.NextQuestionName = NextQuestionName;
            newQuestion.IsFinal = IsFinal;
            newQuestion.IsMandatory = IsMandatory;
            newQuestion.Name = Name;
            newQuestion.ShowNote = ShowNote;
            // Only the list is new: both questions share the same DFItemVO objects, whereas
            // AnswerVO.Clone clones each item. The List constructor throws ArgumentNullException
            // if TargetDynFields was set to null.
            newQuestion.TargetDynFields = new List<DFItemVO>(TargetDynFields);
            
            if (RelDFGroup != null)
            {
                // RelDFGroup.Clone is called with true and the group's own ParentId, whatever
                // pCloneID is. Without a related group, the copy's RelDFGroup stays null.
                newQuestion.RelDFGroup = RelDFGroup.Clone(true, RelDFGroup.ParentId);
            }
            newQuestion.SpecKey = SpecKey;
            newQuestion.QuestionNumber = QuestionNumber;
            newQuestion.Type = Type;
            newQuestion.CLMId = CLMId;
            newQuestion.CLMQuestionKey = CLMQuestionKey;
            newQuestion.MinValue = MinValue;
            newQuestion.MaxValue = MaxValue;
            newQuestion.TemplateKey = TemplateKey;
            return newQuestion;
        }
    }
}
