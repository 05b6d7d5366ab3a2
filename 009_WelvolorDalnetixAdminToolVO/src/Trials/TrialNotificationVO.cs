using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.Trials
{
    /// <summary>
    /// Notification template
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("TrialNotification")]
    public class TrialNotificationVO : BEVO
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public TrialNotificationVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor with ID parameter
        /// </summary>
        /// <param name="pId">Identifier</param>
        public TrialNotificationVO(Guid pId)
        {
            this.Id = pId;
        }

        /// <summary>
        /// Trial
        /// </summary>
        [Synchronization]
        public Guid TrialId { get; set; }

        /// <summary>
        /// Notification template
        /// </summary>
        [Synchronization]
        public Guid NotificationTemplateId { get; set; }

        /// <summary>
        /// Clone value object
        /// </summary>
        /// <param name="pCloneId">Copy Id or not</param>
        /// <returns>Cloned AT Value Object</returns>
        public TrialNotificationVO Clone(bool pCloneId, Guid pTrialId)
        {
            // The copy gets a new random Id unless pCloneId is true.
            TrialNotificationVO clone = new TrialNotificationVO();

            if (pCloneId)
                clone.Id = this.Id;

            // The trial comes from the argument, so the notification can be attached to another
            // trial; the template reference is shared.
            clone.TrialId = pTrialId;
            clone.NotificationTemplateId = this.NotificationTemplateId;

            return clone;
        }
        /// <summary>
        /// Cloning without a trial argument keeps the copy in the same trial as the source.
        /// </summary>
        public override Welvolor.Dalnetix.AdminTool.VO.Common.AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, this.TrialId);
        }
    }
}
