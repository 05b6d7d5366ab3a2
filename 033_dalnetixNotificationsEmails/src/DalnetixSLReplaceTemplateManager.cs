/*
 * Builds a template from the one PrintTemplateDto held in EmailTemplate, whatever key is asked
 * for, by decoding its bytes as UTF-16 text and then applying each TemplateTextReplacements entry.
 * EmailTemplate must be set before GetTemplate is called, and creating or removing templates
 * throws NotSupportedException.
 */
using System.IO;
using System.Text;
using Welvolor.Templates;
using Dalnetix.Common.Service.Contract.Dto;
using System.Collections.Generic;

namespace dalnetix.Notifications.Emails
{
	public class DalnetixSLReplaceTemplateManager : ITemplateManager
	{
		public Dictionary<string, string> TemplateTextReplacements { get; set; }
		public PrintTemplateDto EmailTemplate { get; set; }

		public DalnetixSLReplaceTemplateManager()
		{
			this.TemplateTextReplacements = new Dictionary<string, string>();
		}

		public ITemplate GetTemplate(string key)
		{
			var template = new Template();
			template.Id = EmailTemplate.Id.ToString();
			template.Name = EmailTemplate.Name;
			template.Description = EmailTemplate.Name;
			using (var sr = new StreamReader(new MemoryStream(EmailTemplate.Data), Encoding.Unicode))
			{
				template.Data = sr.ReadToEnd();
			}

			foreach (var item in this.TemplateTextReplacements)
			{
				// Each key found in the text becomes "/source/" followed by its value. Entries are
				// applied one after another, so a later key can also match text that an earlier
				// replacement inserted.
				template.Data = (template.Data as string).Replace(item.Key, "/source/" + item.Value);
			}

			return template;
		}

		public void CreateTemplate(ITemplate template)
		{
			throw new System.NotSupportedException();
		}

		public void RemoveTemplate(string key)
		{
			throw new System.NotSupportedException();
		}
	}
}
