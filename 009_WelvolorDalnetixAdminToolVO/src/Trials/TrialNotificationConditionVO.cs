using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials
{
    /// <summary>
    /// Trial notification condition
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    public class TrialNotificationConditionVO : Welvolor.Dalnetix.AdminTool.VO.BEVO
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public TrialNotificationConditionVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor with ID parameter
        /// </summary>
        /// <param name="pId">Identifier</param>
        public TrialNotificationConditionVO(Guid pId)
        {
            this.Id = pId;
        }

        /// <summary>
        /// Expression
        /// </summary>
        [Synchronization]
        public string Expression { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        [Synchronization]
        public string Value { get; set; }

        /// <summary>
        /// Refering trial question
        /// </summary>
        [Synchronization]
        public Guid TrialQuestionId { get; set; }

        /// <summary>
        /// Notification type id
        /// </summary>
        [Synchronization]
        public Guid? NotificationTypeId { get; set; }

        /// <summary>
        /// Clone value object
        /// </summary>
        /// <param name="pCloneId">Copy Id or not</param>
        /// <returns>Cloned AT Value Object</returns>
        public TrialNotificationConditionVO Clone(bool pCloneId, Guid pQuestionId)
        {
            // The copy gets a new random Id unless pCloneId is true.
            TrialNotificationConditionVO clone = new TrialNotificationConditionVO();

            if (pCloneId)
                clone.Id = this.Id;

            clone.Expression = this.Expression;
            clone.Value = this.Value;
            // The question reference comes from the argument, so a condition can be moved to a
            // copied question.
            clone.TrialQuestionId = pQuestionId;
            // The notification type reference is kept as is, including null, so copies still point
            // at the same type.
            clone.NotificationTypeId = NotificationTypeId;

            return clone;
        }
        /// <summary>
        /// Cloning without a question argument keeps the copy attached to the same trial question.
        /// </summary>
        public override Common.AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, this.TrialQuestionId);
        }
    }
}
