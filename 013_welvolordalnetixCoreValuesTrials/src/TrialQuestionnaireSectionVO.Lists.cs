using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Values.Trials
{
    /// <summary>
    /// The child lists of TrialQuestionnaireSectionVO that its constructors fill.
    /// </summary>
    public partial class TrialQuestionnaireSectionVO
    {
        public List<TrialQuestionnaireSectionVO> ChildSections { get; set; }
        public List<TrialQuestionnaireSectionConditionVO> Conditions { get; set; }
        public List<TrialSectionAttachmentVO> Attachments { get; set; }
    }
}
