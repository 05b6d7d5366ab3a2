/*
 * Holds the settings of an email-sending action: a template name, sender and reply-to addresses,
 * recipient strings for To, CC and Bcc, separate test recipient strings, and, for each of the
 * three lists, flags for owner, owner manager and supplier plus a user group id, together with
 * attachment and list-based choices. The only constructor takes all 26 values and copies each into
 * the property of the same name. Because a constructor is declared, there is no parameterless one,
 * so every caller must supply every value. Properties keep public setters, so the object stays
 * mutable after construction.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    public class SendEmailActionConfiguration
    {
        public string StateShiftParameter { get; set; }
        public string TemplateName { get; set; }
        public string TestSendTo { get; set; }
        public string TestCc { get; set; }
        public string TestBcc { get; set; }
        public string EmailFrom { get; set; }
        public string EmailReplyTo { get; set; }
        public string SendTo { get; set; }
        public string Bcc { get; set; }
        public bool SendToSupplier { get; set; }
        /// <summary>
        /// Guid is a value type, so an unset group here is Guid.Empty rather than null; the same
        /// holds for CCUserGroup and BccUserGroup.
        /// </summary>
        public Guid SendToUserGroup { get; set; }
        public Guid CCUserGroup { get; set; }
        public string CC { get; set; }
        public bool AttachAllAttachments { get; set; }
        public bool SendToOwner { get; set; }
        public bool CCOwner { get; set; }
        public bool CCSupplier { get; set; }
        public Guid BccUserGroup { get; set; }
        public bool BccOwner { get; set; }
        public bool BccSupplier { get; set; }
        public bool SendToOwnerManager { get; set; }
        public bool CCOwnerManager { get; set; }
        public bool BccOwnerManager { get; set; }
        /// <summary>
        /// The three lists are stored by reference, so later changes made by the caller show
        /// through, and a null argument stays null.
        /// </summary>
        public List<string> ContractTemplates { get; set; }
        public List<string> SendToContractFields { get; set; }
        public List<string> SendToPersonFromDatabase { get; set; }

        /// <summary>
        /// Arguments are positional in this exact order, with CC after CCUserGroup rather than next
        /// to Bcc; many neighbouring parameters share a type, so a swapped argument still compiles,
        /// and named arguments guard against that.
        /// </summary>
        public SendEmailActionConfiguration(
            string stateShiftParameter,
            string templateName,
            string testSendTo,
            string testCc,
            string testBcc,
            string emailFrom,
            string emailReplyTo,
            string sendTo,
            string bcc,
            bool sendToSupplier,
            Guid sendToUserGroup,
            Guid cCUserGroup,
            string cC,
            bool attachAllAttachments,
            bool sendToOwner,
            bool cCOwner,
            bool cCSupplier,
            Guid bccUserGroup,
            bool bccOwner,
            bool bccSupplier,
            bool sendToOwnerManager,
            bool cCOwnerManager,
            bool bccOwnerManager,
            List<string> contractTemplates,
            List<string> sendToContractFields,
            List<string> sendToPersonFromDatabase)
        {
            StateShiftParameter = stateShiftParameter;
            TemplateName = templateName;
            TestSendTo = testSendTo;
            TestCc = testCc;
            TestBcc = testBcc;
            EmailFrom = emailFrom;
            EmailReplyTo = emailReplyTo;
            SendTo = sendTo;
            Bcc = bcc;
            SendToSupplier = sendToSupplier;
            SendToUserGroup = sendToUserGroup;
            CCUserGroup = cCUserGroup;
            CC = cC;
            AttachAllAttachments = attachAllAttachments;
            SendToOwner = sendToOwner;
            CCOwner = cCOwner;
            CCSupplier = cCSupplier;
            BccUserGroup = bccUserGroup;
            BccOwner = bccOwner;
            BccSupplier = bccSupplier;
            SendToOwnerManager = sendToOwnerManager;
            CCOwnerManager = cCOwnerManager;
            BccOwnerManager = bccOwnerManager;
            ContractTemplates = contractTemplates;
            SendToContractFields = sendToContractFields;
            SendToPersonFromDatabase = sendToPersonFromDatabase;
        }
    }
}
