/*
 * Settings for emailing distributors: attachment template Guids, email lists per distributor Guid,
 * recipients and a Bcc string, G2N type and state filters, a target state Guid, per-type suffixes
 * keyed by string, and a flag for unused distributors.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class SendEmailToDistributorsActionSettingDto
    {
        public Guid AttachmentTemplateId { get; set; }

        public Guid AttachmentTemplateEndingId { get; set; }

        public Dictionary<Guid, List<string>> DistributorsEmails { get; set; }

        public List<string> SendTo { get; set; }

        public string Bcc { get; set; }

        public List<Guid> TypesOfG2N { get; set; }

        public List<Guid> StatesOfG2N { get; set; }

        public Guid DistributorsAttachmentTemplateId { get; set; }

        public Guid StateToId { get; set; }

        public Dictionary<string, string> EmailTemplateSuffixByG2NType { get; set; }

        public bool InformUnusedDistributors { get; set; }
    }
}
