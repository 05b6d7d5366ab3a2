/*
 * A questionnaire with its active period, target org units, specializations, activity, generic,
 * institution and person types, visit frequencies, questions and lists. Each target list also has
 * an RPE_ string that joins its entries with semicolons, or returns null when there is nothing to
 * join. Ids are wrapped in braces, while visit frequencies are written as plain strings. Clone
 * copies the whole questionnaire. When Ids are not kept, it records each question's old and new Id
 * and rewrites every question and answer NextQuestionId in the copy, so branching stays inside the
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator;
using Welvolor.Dalnetix.AdminTool.VO.Common;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Welvolor.Dalnetix.AdminTool.VO.CLM;

namespace Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator
{
    using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Call report")]
    public class QuestionaireVO : BEVO
    {

        #region Attributes
        /// <summary>
        /// These fields start as empty strings, so the text properties read non-null until null is
        /// assigned.
        /// </summary>
        private string name = String.Empty;
        private string key = String.Empty;
        private string description = String.Empty;
        private DateTime dateActiveFrom;
        private DateTime dateActiveTo;
        

        private int sorder;

        /// <summary>
        /// orgUnits and visitFrequencyList are created here and returned as stored, while every
        /// other list is created lazily by its getter. Only these two can read as null, and only
        /// after null is assigned.
        /// </summary>
        private List<ATOrgUnitVO> orgUnits = new List<ATOrgUnitVO>();
        private List<SpecializationVO> specializations;
        private List<TypeVO> activityTypes;
        private List<TypeVO> genericTypes;
        private List<TypeVO> institutionTypes;
        private List<TypeVO> personTypes;
        private List<string> visitFrequencyList = new List<string>();
        /// <summary>
        /// A new questionnaire is active and mandatory until these flags are changed.
        /// </summary>
        private bool isActive = true;
        private bool isMandatory = true;
        private string xmlData = String.Empty;
        private List<ATListVO> lists;
        private List<QuestionVO> questions;
        
        #endregion
        #region Constructor
        public QuestionaireVO():base()
        {
            Id = Guid.NewGuid();
            QuestionaireTypeId = Guid.Empty;
        }
        /// <summary>
        /// this() runs first and draws a Guid, which is then replaced by the given id. The other
        /// defaults from the field initializers and the parameterless constructor still apply.
        /// </summary>
        public QuestionaireVO(Guid id):this()
        {
            Id = id;
        }
        #endregion
        #region Properties
        [Synchronization]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        [Synchronization]
        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public bool AllowAttachments { get; set; }

        [Synchronization]
        public int Sorder
        {
            get
            {
                return sorder;
            }
            set
            {
                sorder = value;
            }
        }

        [Synchronization]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        
        [Synchronization]
        public DateTime DateActiveFrom
        {
            get { return dateActiveFrom; }
            set { dateActiveFrom = value; }
        }
        [Synchronization]
        public DateTime DateActiveTo
        {
            get { return dateActiveTo; }
            set { dateActiveTo = value; }
        }

        public List<ATOrgUnitVO> OrgUnits
        {
            get { return orgUnits; }
            set { orgUnits = value; }
        }
        /// <summary>
        /// For two units the result is "{a};{b}", with each Guid in its default hyphenated form.
        /// Null entries are skipped. A null list, an empty list or a list of only nulls gives null
        /// instead of an empty string.
        /// </summary>
        [Synchronization]
        public string RPE_OrgUnits
        {
            get
            {
                string result = String.Empty;
                StringBuilder orgUnitArray = new StringBuilder();
                 if (orgUnits == null)
                    return null;
                foreach (ATOrgUnitVO orgUnit in orgUnits)
                {
                    if (orgUnit == null)
                        continue;
                    orgUnitArray.Append(
                        "{" + orgUnit.Id.ToString() + "}");
                    orgUnitArray.Append(";");
                }
                result = orgUnitArray.ToString();

                // Checked before Remove, because removing the last character of an empty string
                // would throw.
                if (result.Length == 0)
                    return null;

                // Drops the semicolon written after the last Id.
                result = result.Remove(result.Length - 1, 1);

                return result;
            }
            // Assignments have no effect; the value is always rebuilt from orgUnits on read.
            set
            {
                
            }
        }





        public List<SpecializationVO> Specializations
        {
            get
            {
                if (specializations == null)
                    specializations = new List<SpecializationVO>();
                return specializations;
            }
            set
            {
                specializations = value;
            }
        }



        /// <summary>
        /// Uses the same format as RPE_OrgUnits but returns null as soon as the list is empty.
        /// Reading through Specializations creates the list if it is missing, so the count check
        /// never sees null.
        /// </summary>
        [Synchronization]
        public string RPE_Specializations
        {
            get
            {
                string result = String.Empty;
                StringBuilder specs = new StringBuilder();
                if (Specializations.Count == 0)
                    return null;
                foreach (SpecializationVO spec in Specializations)
                {
                    specs.Append(
                        "{" + spec.Id.ToString() + "}");
                    specs.Append(";");
                }
                result = specs.ToString();

                result = result.Remove(result.Length - 1, 1);

                return result;
            }
            set
            {
                
            }
        }



        public List<TypeVO> ActivityTypes
        {
            get
            {
                if (activityTypes == null)
                    activityTypes = new List<TypeVO>();
                return activityTypes;
            }
            set
            {
                activityTypes = value;
            }
        }

        /// <summary>
        /// Renders ActivityTypes the same way: two types give "{id1};{id2}", and no types give
        /// null.
        /// </summary>
        [Synchronization]
        public string RPE_ActivityTypes
        {
            get
            {
                string result = String.Empty;
                StringBuilder types = new StringBuilder();
                if (ActivityTypes.Count == 0)
                    return null;
                foreach (TypeVO type in ActivityTypes)
                {
                    types.Append(
                        "{" + type.Id.ToString() + "}");
                    types.Append(";");
                }
                result = types.ToString();

                result = result.Remove(result.Length - 1, 1);

                return result;
            }
            set
            {
                
            }
        }

        public List<TypeVO> GenericTypes
        {
            get
            {

                if (genericTypes == null)
                    genericTypes = new List<TypeVO>();
                return genericTypes;
            }
            set
            {
                genericTypes = value;
            }
        }

        /// <summary>
        /// Renders GenericTypes the same way as RPE_ActivityTypes.
        /// </summary>
        [Synchronization]
        public string RPE_GenericTypes
        {
            get
            {
                string result = String.Empty;
                StringBuilder types = new StringBuilder();
                if (GenericTypes.Count == 0)
                    return null;
                foreach (TypeVO type in GenericTypes)
                {
                    types.Append(
                        "{" + type.Id.ToString() + "}");
                    types.Append(";");
                }
                result = types.ToString();

                result = result.Remove(result.Length - 1, 1);

                return result;
            }
            set
            {
                
            }
        }

        public List<TypeVO> InstitutionTypes
        {
            get
            {

                if (institutionTypes == null)
                    institutionTypes = new List<TypeVO>();
                return institutionTypes;
            }
            set
            {
                institutionTypes = value;
            }
        }

        public List<TypeVO> PersonTypes
        {
            get
            {

                if (personTypes == null)
                    personTypes = new List<TypeVO>();
                return personTypes;
            }

            set
            {
                personTypes = value;
            }
        }

        /// <summary>
        /// Merges both lists into one string, institution types first and then person types. With
        /// one institution type A and one person type B it yields "{A};{B}". It returns null only
        /// when both lists are empty.
        /// </summary>
        [Synchronization]
        public string RPE_PersInstitutionTypes
        {
            get
            {
                string result = String.Empty;
                StringBuilder types = new StringBuilder();
                if (InstitutionTypes.Count == 0 && PersonTypes.Count == 0)
                    return null;
                foreach (TypeVO type in InstitutionTypes)
                {
                    types.Append(
                        "{" + type.Id.ToString() + "}");
                    types.Append(";");
                }
                foreach (TypeVO type in PersonTypes)
                {
                    types.Append(
                        "{" + type.Id.ToString() + "}");
                    types.Append(";");
                }
                result = types.ToString();

                result = result.Remove(result.Length - 1, 1);

                return result;
            }
            set
            {
                
            }
        }

        public List<string> VisitFrequencyList
        {
            get { return visitFrequencyList; }
            set { visitFrequencyList = value; }
        }

        /// <summary>
        /// Frequencies are written as they are, without braces, so ["a", "b"] becomes "a;b". A null
        /// or empty list gives null.
        /// </summary>
        [Synchronization]
        public string RPE_VisitFrequencyList
        {
            get
            {
                string result = String.Empty;
                StringBuilder frequencys = new StringBuilder();
                if (visitFrequencyList == null || visitFrequencyList.Count == 0)
                    return null;
                foreach (string freq in visitFrequencyList)
                {
                    frequencys.Append(
                        freq);
                    frequencys.Append(";");
                }
                result = frequencys.ToString();

                result = result.Remove(result.Length - 1, 1);

                return result;
            }
            set
            {
                
            }
        }
        [Synchronization]
        public string XmlData
        {
            get { return xmlData; }
            set { xmlData = value; }
        }
        [Synchronization]
        public bool IsActive 
        { 
            get { return isActive; } 
            set { isActive = value; }
        }
        [Synchronization]
        public bool IsMandatory
        {
            get { return isMandatory; }
            set { isMandatory = value; }
        }
        [Synchronization]
        public Guid QuestionaireTypeId { get; set; }
        [ChildSynchronization]
        public PresentationVO Presentation { get; set; }

        /// <summary>
        /// Created on first read, like Lists below, so neither getter returns null.
        /// </summary>
        public List<QuestionVO> Questions
        {
            get
            {
                if (questions == null)
                    questions = new List<QuestionVO>();
                return questions;
            }
            set
            {
                questions = value;
            }
        }
        public List<ATListVO> Lists
        {
            get
            {
                if (lists == null)
                    lists = new List<ATListVO>();
                return lists;
            }
            set
            {
                lists = value;
            }
        }

        #endregion
        #region Method

        /// <summary>
        /// Builds a new questionnaire and copies every property. With pCloneID, the Id and the
        /// Exists flag are copied too. Without it, the copy keeps the new Guid from the
        /// constructor, and Exists stays as the constructor left it.
        /// </summary>
        public override AtVO Clone(bool pCloneID)
        {
            QuestionaireVO newQuestionaire = new QuestionaireVO();
            if (pCloneID)
            {
                newQuestionaire.Id = Id;
                newQuestionaire.Exists = Exists;
            }
            // Each list is copied into a new List, so adding or removing entries on the copy
            // leaves the source unchanged, but the entries are shared objects. A null OrgUnits or
            // VisitFrequencyList makes the List constructor throw ArgumentNullException.
            newQuestionaire.ActivityTypes = new List<TypeVO>(ActivityTypes);
            newQuestionaire.DateActiveFrom = DateActiveFrom;
            newQuestionaire.DateActiveTo = DateActiveTo;
            newQuestionaire.Description = Description;
            newQuestionaire.GenericTypes = new List<TypeVO>(GenericTypes);
            newQuestionaire.InstitutionTypes = new List<TypeVO>(InstitutionTypes);
            newQuestionaire.PersonTypes = new List<TypeVO>(PersonTypes);
            newQuestionaire.VisitFrequencyList = new List<string>(VisitFrequencyList);
            newQuestionaire.IsActive = IsActive;
            newQuestionaire.IsMandatory = IsMandatory;
            newQuestionaire.XmlData = XmlData;
            newQuestionaire.AllowAttachments = AllowAttachments;
            newQuestionaire.Key = Key;
            newQuestionaire.Lists = new List<ATListVO>(Lists);
            newQuestionaire.Name = Name;
            
            newQuestionaire.OrgUnits = new List<ATOrgUnitVO>(OrgUnits);
            newQuestionaire.QuestionaireTypeId = QuestionaireTypeId;
            newQuestionaire.Sorder = Sorder;
            if (Presentation != null)
            {
                // Presentation.Clone receives the same pCloneID, and its result is cast to
                // PresentationVO. A null Presentation stays null in the copy.
                newQuestionaire.Presentation = (Welvolor.Dalnetix.AdminTool.VO.CLM.PresentationVO)Presentation.Clone(pCloneID);
            }
            
            
            // Maps each source question Id to its copy's Id. It is filled only when Ids are not
            // kept: with pCloneID the copies already carry the source Ids, so every link still
            // matches.
            Dictionary<Guid, Guid> ids = new Dictionary<Guid, Guid>();
            foreach (QuestionVO question in Questions)
            {
                QuestionVO newQuestion = question.Clone(pCloneID);
                newQuestionaire.Questions.Add(newQuestion);
                if (!pCloneID)
                {
                    // Dictionary.Add throws ArgumentException if two source questions share an Id.
                    ids.Add(question.Id, newQuestion.Id);
                }
            }
            // Links are rewritten only after all questions are copied, because a question or
            // answer may point to a question later in the list. Example: source questions A and B,
            // with A.NextQuestionId set to B, get copies with new Ids A2 and B2, and this loop
            // sets A2's NextQuestionId to B2. Ids not in the map, such as Guid.Empty or a question
            // outside this questionnaire, are left unchanged.
            foreach (QuestionVO question in newQuestionaire.Questions)
            {
                if (ids.ContainsKey(question.NextQuestionId))
                {
                    question.NextQuestionId = ids[question.NextQuestionId];
                }
                // Answers can branch independently of their question, so each answer's
                // NextQuestionId is remapped the same way.
                foreach (AnswerVO answer in question.Answers)
                {
                    if (ids.ContainsKey(answer.NextQuestionId))
                    {
                        answer.NextQuestionId = ids[answer.NextQuestionId];
                    }
                }
            }
            // Specializations are copied last, again as a new list holding the same objects.
            newQuestionaire.Specializations = new List<SpecializationVO>(Specializations);

            return newQuestionaire;
        }
        #endregion
    }
}
