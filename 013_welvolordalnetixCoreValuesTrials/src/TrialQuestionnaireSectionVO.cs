/*
 * Models a questionnaire section that can nest: ParentSection points up and ChildSections holds
 * the children. Both constructors start with empty ChildSections, Conditions and Attachments
 * lists, so a new section never has these null.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public partial class TrialQuestionnaireSectionVO : BaseVO
    {
        public TrialQuestionnaireSectionVO()
        {
            Id = Guid.NewGuid();
            ChildSections = new List<TrialQuestionnaireSectionVO>();
            Conditions = new List<TrialQuestionnaireSectionConditionVO>();
            Attachments = new List<TrialSectionAttachmentVO>();
        }
        public TrialQuestionnaireSectionVO(Guid pId)
        {
            Id = pId;
            ChildSections = new List<TrialQuestionnaireSectionVO>();
            Conditions = new List<TrialQuestionnaireSectionConditionVO>();
            Attachments = new List<TrialSectionAttachmentVO>();
        }

        public TrialQuestionaireVO Questionnaire { get; set; }
        /// <summary>
        /// Setting this does not add the section to the parent's ChildSections; each side is
        /// assigned separately.
        /// </summary>
        public TrialQuestionnaireSectionVO ParentSection { get; set; }
        public TrialSectionTypeVO SectionType { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public int Order { get; set; }
    }
}
