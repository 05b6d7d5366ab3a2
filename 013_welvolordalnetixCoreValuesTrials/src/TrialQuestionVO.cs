/*
 * Describes one question in a trial questionnaire: its text, type, number, section and constraint,
 * with flags for required answers, attachments and Sae. Both constructors create empty Options and
 * NotificationConditions lists, so a new question never has them null.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Trials
{
    public partial class TrialQuestionVO : BaseVO
    {
        public TrialQuestionVO()
        {
            Id = Guid.NewGuid();
            Options = new List<TrialQuestionOptionVO>();
            NotificationConditions = new List<NotificationConditionVO>();
        }
        public TrialQuestionVO(Guid pId)
        {
            Id = pId;
            Options = new List<TrialQuestionOptionVO>();
            NotificationConditions = new List<NotificationConditionVO>();
        }

        public TrialQuestionaireVO Questionnaire { get; set; }
        public TrialQuestionnaireSectionVO Section { get; set; }
        public TrialQuestionTypeVO QuestionType { get; set; }
        /// <summary>
        /// Stored as a byte, so question numbers range from 0 to 255.
        /// </summary>
        public byte No { get; set; }
        public string Text { get; set; }
        public string Constraint { get; set; }
        public string PlaceholderKey { get; set; }
        public bool AnswerRequired { get; set; }
        public bool HasAttachment { get; set; }
        public bool Sae { get; set; }
        public int IsCounted { get; set; }
        /// <summary>
        /// The group is held by its Guid rather than by a TrialQuestionGroupVO reference.
        /// </summary>
        public Guid QuestionGroupId { get; set; }
    }
}
