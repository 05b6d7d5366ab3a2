/*
 * Plain data holders for an envelope-creation request, which carries a template, signing flags, a
 * contract id, attachment files, recipients and a string-to-string map; each attachment file can
 * later be paired with a Document.
 */
namespace PRIVONOR.DigisignApi
{
    using System;
    using System.Collections.Generic;


    public class CreateEnvelopeQuery
    {
        public string TemplateName { get; set; }

        public bool SignAllRecipientsIfPossible { get; set; }
        public bool SignAllAttachments { get; set; }

        public Guid ContractId { get; set; }

        /// <summary>
        /// Starts as an empty list rather than null, so callers can add items directly; Recipients
        /// and DocumentMatchRegexes start empty the same way.
        /// </summary>
        public List<AttachmentFile> AttachmentFiles { get; set; } = [];

        public List<RecipientQuery> Recipients { get; set; } = [];

        public Dictionary<string, string> DocumentMatchRegexes { get; set; } = [];


    }

    public class AttachmentFile
    {
        public string FileName { get; set; }

        public byte[] Content { get; set; }

        public int Order { get; set; }

        public Guid ContractAttachmentId { get; set; }
        public string ContentType { get; set; }
    }
    public class AttachmentFileWithDocument
    {
        public AttachmentFile AttachmentFile { get; set; }
        public Document Document { get; set; }

        /// <summary>
        /// Stores both references exactly as passed, with no null checks.
        /// </summary>
        public AttachmentFileWithDocument(AttachmentFile attachmentFile, Document document)
        {
            AttachmentFile = attachmentFile;
            Document = document;
        }
    }
}
