/*
 * One answer to a questionnaire question: its text, value, the question it leads to, a
 * unique-group link and the dynamic fields it targets. Clone builds a copy that keeps or replaces
 * the Id and deep-copies the targeted fields. QuestionVO.Clone calls it for each of its answers
 * with the same flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System.ComponentModel;
using Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator
{
    public class AnswerVO
    {
        private Guid id;
        private string name;
        private string val;
        private string description;
        private Guid nextQuestionId;
        private string nextQuestionName;
        private Guid uniqueGroupId;
        private bool final;
        private List<DFItemVO> targetDynFields;
        private bool isParentForUniqueGroup;
        private Guid? brandId;

        /// <summary>
        /// The first two constructors draw a new Guid; the third takes the caller's Id unchanged.
        /// </summary>
        public AnswerVO()
        {
            id = Guid.NewGuid();
        }
        public AnswerVO(string pName)
        {
            id = Guid.NewGuid();
            name = pName;
        }
        public AnswerVO(Guid pId, string pName)
        {
            id = pId;
            name = pName;
        }
        public Guid Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Unlike Value and Description, Name is returned as stored and may be null.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Value
        {
            get 
            {
                if (val == null)
                    return string.Empty;
                return val;
            }
            set { val = value; }
        }

        public string Description
        {
            get 
            {
                if (description == null)
                    return string.Empty;
                return description; 
            }
            set { description = value; }
        }

        /// <summary>
        /// XmlIgnore keeps Number out of XmlSerializer output, and Browsable(false) hides it from
        /// property grids. NextQuestion below carries the same two attributes.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public int Number { get; set; }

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

        public Guid UniqueGroupId
        {
            get { return uniqueGroupId; }
            set { uniqueGroupId = value; }
        }

        public bool IsFinal
        {
            get { return final; }
            set { final = value; }
        }

        public bool IsParentForUniqueGroup
        {
            get { return isParentForUniqueGroup; }
            set { isParentForUniqueGroup = value; }
        }

        public Guid? BrandId
        {
            get { return brandId; }
            set { brandId = value; }
        }

        public List<DFItemVO> TargetDynFields
        {
            get
            {
                if (targetDynFields == null)
                {
                    targetDynFields = new List<DFItemVO>();
                }
                return targetDynFields;
            }
            set
            {
                targetDynFields = value;
            }
        }

        public bool Selected { get; set; }

        /// <summary>
        /// True while UniqueGroupId is Guid.Empty, which is its default when no group was ever
        /// assigned.
        /// </summary>
        public bool HasNullUniqueGroupId
        {
            get
            {
                return uniqueGroupId == Guid.Empty;
            }
        }
        /// <summary>
        /// The copy reads through the getters, so a null Value, Description or NextQuestionName
        /// becomes string.Empty in the copy. IsParentForUniqueGroup and NextQuestion are not copied
        /// and stay false and 0.
        /// </summary>
        public AnswerVO Clone(bool pCloneID)
        {
            AnswerVO newAnswer = new AnswerVO();
            if (pCloneID)
                newAnswer.id = id;
            newAnswer.NextQuestionId = NextQuestionId;
            newAnswer.NextQuestionName = NextQuestionName;
            newAnswer.Description = Description;
            newAnswer.IsFinal = IsFinal;
            newAnswer.UniqueGroupId = UniqueGroupId;
            newAnswer.Value = Value;
            newAnswer.Name = Name;
            newAnswer.Selected = Selected;
            newAnswer.BrandId = BrandId;
            // Each DFItemVO is cloned and cast back, so editing a targeted field on the copy
            // leaves the source answer's fields untouched. The lazy getter guarantees there is a
            // list to enumerate.
            newAnswer.TargetDynFields = new List<DFItemVO>(TargetDynFields.Select(tdf => (DFItemVO)tdf.Clone()));

            newAnswer.Number = Number;
            return newAnswer;
        }
    }
}
