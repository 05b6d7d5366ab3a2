/*
 * Supplies settings for the action that emails distributors. The constructor stores built-in
 * defaults. ParseSettings instead reads every value from named keys of a ModuleSetting. getEmails
 * walks the distributor-emails XML block to build a map from distributor GUIDs to address lists.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.GrossToNet.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Dalnetix.GrossToNet.Settings
{
    public class SendEmailToDistributorsActionSettingProvider : BaseSettingsProvider<SendEmailToDistributorsActionSettingDto>
    {
        /// <summary>
        /// Only the attachment template, distributor emails, recipients and Bcc are preset. Every
        /// other DTO field keeps its type default in DefaultSettings.
        /// </summary>
        public SendEmailToDistributorsActionSettingProvider()
        {
            DefaultSettings = new SendEmailToDistributorsActionSettingDto
            {
                AttachmentTemplateId = new Guid("acc4f027-6cd9-4fde-85aa-173d72abfae5"),
                DistributorsEmails = new Dictionary<Guid, List<string>>
                {
		            { new Guid("E54A06CC-0D62-4419-BCD2-B53D6474DC41"), new List<string>{ "contact1@distributor-a.example", "contact2@distributor-a.example" } },
		            { new Guid("0D625AA6-0B03-428C-A9E8-082848E21335"), new List<string>{ "contact@distributor-b.example" } },
		            { new Guid("9944C4F9-2CB6-466B-83F1-5672BCE7B2D0"), new List<string>{ "contact@distributor-c.example"} },
		            { new Guid("65BBD933-4CA3-47DD-A49A-DC1983DBD808"), new List<string>{ "contact@distributor-d.example" } }
	            },
                SendTo = new List<string>
                {
                    "sales1@client.example",
                    "sales2@client.example"
                },
                Bcc = "support@vendor.example",
            };
        }

        /// <summary>
        /// Unlike the other providers, this one has no null branch, so ms must be non-null because
        /// it is dereferenced directly.
        /// </summary>
        public override SendEmailToDistributorsActionSettingDto ParseSettings(ModuleSetting ms)
        {
            return new SendEmailToDistributorsActionSettingDto
            {
                AttachmentTemplateId = ms.GetGuidValue("attachment-template-id"),
                AttachmentTemplateEndingId = ms.GetGuidValue("attachment-template-ending-id"),
                DistributorsAttachmentTemplateId = ms.GetGuidValue("distributor-attachment-template-id"),
                SendTo = ms.GetKeyListValue("send-to").ToList(),
                Bcc = ms.GetValue("bcc"),
                DistributorsEmails = getEmails(ms),
                TypesOfG2N = ms.GetKeyListValue("types-of-g2n").Select(x => new Guid(x)).ToList(),
                StatesOfG2N = ms.GetKeyListValue("states-of-g2n").Select(x => new Guid(x)).ToList(),
                StateToId = ms.GetGuidValue("stateshift-state-to"),
                EmailTemplateSuffixByG2NType = ms.GetDictionaryValue("email-template-suffix-by-type"),
                InformUnusedDistributors = ms.GetBoolValue("inform-unused-distributors"),
            };       
        }

        /// <summary>
        /// Example: for a child element with key G holding two child elements with texts a and b,
        /// the result maps G to [a, b].
        /// </summary>
        private Dictionary<Guid, List<string>> getEmails(ModuleSetting ms)
		{
            XElement distributorEmailsElement = ms.Data.Root.Element("distributor-emails");
            Dictionary<Guid, List<string>> result = new Dictionary<Guid, List<string> >();
            // When the distributor-emails block is absent, the result is an empty map rather than
            // null.
            if(distributorEmailsElement == null)
            {
                return result;
			}

			var descendantNodes = distributorEmailsElement.DescendantNodes();
			// Keeping only elements whose parent is the block itself gives the same direct
			// children that Elements() would.
			var directChildNodes = descendantNodes.Where(n => n is XElement && n.Parent == distributorEmailsElement);

            var directChildren = directChildNodes.Select(x => (XElement)x);

			foreach (var e in directChildren)
            {
                // Each direct child needs a key attribute holding a GUID. A missing attribute
                // throws, and a repeated key makes Add throw ArgumentException.
                Guid key = new Guid(e.Attribute("key").Value);

				// Descendant elements are taken at every depth, so a nested element contributes
				// both its own concatenated text and each inner element's text.
				List<string> emails = e.DescendantNodes().Where(n => n is XElement).Select(x => ((XElement)x).Value).ToList();
                result.Add(key, emails);
            }

            return result;
        }
    }
}
