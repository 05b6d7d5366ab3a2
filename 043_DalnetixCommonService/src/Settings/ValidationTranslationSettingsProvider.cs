/*
 * Builds a per-language message translation table from the validations-messages-translations
 * element under the setting's XML root. With no such element the table is empty; ms.Data and its
 * root must be present.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Settings;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.Common.Service.Settings
{
	public class ValidationTranslationSettingsProvider : BaseSettingsProvider<ValidationTranslationSettings>
	{
		const string ValidationsMessagesTranslations = "validations-messages-translations";

		public override ValidationTranslationSettings ParseSettings(ModuleSetting ms)
		{
			var root = ms.Data.Root.Element(ValidationsMessagesTranslations);

			// Every descendant element at any depth counts, and a missing lang, key or text
			// attribute becomes an empty string. For example, lang="en" key="REQ" text="Required"
			// yields table["en"]["REQ"] = "Required". A repeated key within one language makes
			// ToDictionary throw.
			return new ValidationTranslationSettings(root == null ? 
				new Dictionary<string, Dictionary<string, string>>() : 					
				root.DescendantNodes()
				.Where(x => x is XElement)
				.Cast<XElement>()
				.Select(elem => new
				{
					lang = elem.Attributes().Any(p => p.Name == "lang") ? elem.Attribute("lang").Value : "",
					key = elem.Attributes().Any(p => p.Name == "key") ? elem.Attribute("key").Value : "",
					text = elem.Attributes().Any(p => p.Name == "text") ? elem.Attribute("text").Value : ""
				})
				.GroupBy(x => x.lang)
				.ToDictionary(key => key.Key,
				value => value.ToDictionary(key => key.key, text => text.text)));
		}

	}
}
