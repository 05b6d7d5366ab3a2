/*
 * Email notification event that adds editing, placeholder, activity and recipient-selection
 * settings on top of the inherited email event, and copies them in Clone. The recipient settings
 * come in parallel groups for To, CC and Bcc: explicit address strings, user groups, and flags for
 * owner, owner manager, supplier and state machine users, plus lists naming contract fields,
 * persons and targets. Of these settings, Notify in the notification class reads SupportBcc and
 * Placeholders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Welvolor.Notification;
using Dalnetix.Common.Service.Contract.Notification;
using System.Linq;

namespace Dalnetix.Notification
{
    /// <summary>
    /// Represents a notification set up for dalnetix
    /// </summary>
    public class DalnetixEmailNotificationEvent : EmailNotificationEvent
    {        
        /// <summary>
        /// Defines the possibility of edit notification launcher
        /// </summary>
        public bool SupportsEdit { get; set; }

        /// <summary>
        /// List of placeholders that can be shown to user
        /// </summary>
        public IList<NotificationPlaceholderItemDto> Placeholders { get; set; }
        
        /// <summary>
        /// If in activity is required to create activity, save correct activity type sent from executed notification.
        /// </summary>
        public string ActivityType { get; set; }

        /// <summary>
        /// The module this notification is attached to
        /// </summary>
        public Guid? ActivityId { get; set; }

        /// <summary>
        ///  Direct email, used when testing notification
        /// </summary>
        public string TestSendTo { get; set; }

        /// <summary>
        /// Direct email, used on  developer pc when sending notification, use configuration DalnetixConfigurationDeveloper
        /// </summary>
        public string DevelopmentSendTo { get; set; }

        /// <summary>
        /// Defaults to true; when false, Notify replaces the event's Bcc with an empty list just
        /// before sending.
        /// </summary>
        public bool SupportBcc { get; set; } = true;

        public string ExplicitTo { get; set; }

        public string ExplicitBcc { get; set; }

        public bool SendToSupplier { get; set; }

        public string SendToUserGroup { get; set; }

        public bool SendToOwner { get; set; }

        public bool SendToStateMachineUsers { get; set; }

        public string CCUserGroup { get; set; }

        public string ExplicitCC { get; set; }

        public bool AttachAllAttachments { get; set; }

        public bool CCOwner { get; set; }

        public bool CCSupplier { get; set; }

        public bool CCStateMachineUsers { get; set; }

        public string BccUserGroup { get; set; }

        public bool BccOwner { get; set; }

        public bool BccSupplier { get; set; }

        public bool BccStateMachineUsers { get; set; }


        public bool SendToOwnerManager { get; set; }
        
        public bool CCOwnerManager { get; set; }
        
        public bool BccOwnerManager { get; set; }
        
        
        public List<string> ContractTemplates { get; set; }

        public List<string> SendToContractFields { get; set; }

        public List<string> SendToPersonFromDatabase { get; set; }

        public List<string> SendToTargetsFromDatabase { get; set; }

        public bool NotifyChildContracts { get; set; }


        /// <summary>
        /// Every property declared on this class is copied here, so a new property must also be
        /// added here or clones will lose it.
        /// </summary>
        public override INotificationEvent Clone()
        {
            
            DalnetixEmailNotificationEvent clone = new DalnetixEmailNotificationEvent();
            // Populate from the base event receives the clone before any property of this class is
            // assigned.
            Populate(clone);

            clone.SupportsEdit = this.SupportsEdit;
            clone.ActivityType = this.ActivityType;
            clone.SupportBcc = this.SupportBcc;

            // Placeholders are copied item by item into new DTOs with Description, Property,
            // PlaceHolder and XPath, so editing a clone's placeholder leaves the source untouched;
            // a null list stays null.
            clone.Placeholders =
                this.Placeholders?.Select
                (
                      x=> new NotificationPlaceholderItemDto()
                      {
                          Description = x.Description,
                          Property = x.Property,
                          PlaceHolder = x.PlaceHolder,
                          XPath = x.XPath
                      }
                )
                .ToList();

            clone.SendToSupplier = SendToSupplier;
            clone.SendToUserGroup = SendToUserGroup;
            clone.CCUserGroup = CCUserGroup;

            clone.AttachAllAttachments = AttachAllAttachments;

            clone.SendToOwner = SendToOwner;
            clone.CCOwner = CCOwner;
            clone.CCSupplier = CCSupplier;
            clone.BccUserGroup = BccUserGroup;
            clone.BccOwner = BccOwner;
            clone.BccSupplier = BccSupplier;
            
            clone.SendToOwnerManager = SendToOwnerManager;
            clone.CCOwnerManager = CCOwnerManager;
            clone.BccOwnerManager = BccOwnerManager;


            // These assignments copy list references, so the clone and its source share the same
            // list instances and adding to ContractTemplates on one shows in the other.
            clone.ContractTemplates = ContractTemplates;
            clone.SendToContractFields = SendToContractFields;
            clone.SendToPersonFromDatabase = SendToPersonFromDatabase;
            clone.SendToTargetsFromDatabase = SendToTargetsFromDatabase;

            clone.ExplicitTo = ExplicitTo;
            clone.ExplicitCC = ExplicitCC;
            clone.ExplicitBcc = ExplicitBcc;
            clone.TestSendTo = TestSendTo;
            clone.DevelopmentSendTo = DevelopmentSendTo;

            clone.ActivityId = ActivityId;
            clone.SendToStateMachineUsers = SendToStateMachineUsers;
            clone.CCStateMachineUsers = CCStateMachineUsers;
            clone.BccStateMachineUsers = BccStateMachineUsers;

            clone.NotifyChildContracts = NotifyChildContracts;


            return clone;
        }
    }
}
