/*
 * Joins a questionnaire section to a trial attachment, so several sections can reference the same
 * attachment object.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public class TrialSectionAttachmentVO : BaseVO
    {
        public TrialSectionAttachmentVO()
        {
            Id = Guid.NewGuid();
        }
        public TrialSectionAttachmentVO(Guid pId)
        {
            Id = pId;
        }

        public TrialQuestionnaireSectionVO Section { get; set; }
        public TrialAttachmentVO Attachment { get; set; }
    }
}
