using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials
{
    /// <summary>
    /// Notification type
    /// </summary>
    [Serializable]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Trial Notification Type")]
    [SynchronizationId("Id")]
    public class TrialNotificationTypeVO : Welvolor.Dalnetix.AdminTool.VO.BEVO
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public TrialNotificationTypeVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor with ID parameter
        /// </summary>
        /// <param name="pId">Identifier</param>
        public TrialNotificationTypeVO(Guid pId)
        {
            // This constructor sets only the given Id and does not chain to the default one.
            this.Id = pId;
        }

        /// <summary>
        /// Name
        /// </summary>
        [Synchronization]
        public string Name { get; set; }

        /// <summary>
        /// Notification template
        /// </summary>
        [Synchronization]
        public Guid NotificationTemplateId { get; set; }

        /// <summary>
        /// List of emails, which should be notified
        /// </summary>
        [Synchronization]
        public string Emails { get; set; }

        /// <summary>
        /// if identifier is not null, print Trial document befor sending notification
        /// </summary>
        [Synchronization]
        public Guid? PrintTemplateId { get; set; }

        /// <summary>
        /// Indicates if should show preview form created attachment (only work if printTemplateId is filled)
        /// </summary>
        [Synchronization]
        public bool PreviewAttachment { get; set; }

        /// <summary>
        /// Preview attachment will be send separatelly to reporter of reset last login date files.
        /// </summary>
        [Synchronization]
        public bool NotifyReporter { get; set; }

        /// <summary>
        /// Clone value object
        /// </summary>
        /// <param name="pCloneId">Copy Id or not</param>
        /// <returns>Cloned AT Value Object</returns>
        public override Common.AtVO Clone(bool pCloneId)
        {
            // The copy gets a new random Id unless pCloneId is true.
            TrialNotificationTypeVO clone = new TrialNotificationTypeVO();

            if (pCloneId)
                clone.Id = this.Id;

            clone.Name = this.Name;
            clone.NotificationTemplateId = this.NotificationTemplateId;
            // Emails is one string and is copied as is, without being split or checked.
            clone.Emails = this.Emails;
            // A null PrintTemplateId stays null in the copy.
            clone.PrintTemplateId = this.PrintTemplateId;
            // PreviewAttachment and NotifyReporter are copied regardless of whether
            // PrintTemplateId is set.
            clone.PreviewAttachment = this.PreviewAttachment;
            clone.NotifyReporter = this.NotifyReporter;

            return clone;
        }
    }
}
