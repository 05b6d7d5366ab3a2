/*
 * Describes a form template entry with keys, names, creation and selection flags, UI settings and
 * translations. Copies of it are shallow.
 */
using PRIVONOR.Core.Support;
using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Dto
{
    public class FormTemplateItemDto : ICloneable<FormTemplateItemDto>
    {
        public FormTemplateItemDto()
        {
        }

        /// <summary>
        /// The parameter order is category, categoryKey, name, key. Id, Link, the flags, UiSettings
        /// and Translations keep their defaults.
        /// </summary>
        public FormTemplateItemDto(string category, string categoryKey, string name, string key)
        {
            Category = category;
            Name = name;
            CategoryKey = categoryKey;
            Key = key;
        }

        public string Key { get; set; }

        public string Category { get; set; }

        public string CategoryKey { get; set; }

        public string Name { get; set; }

        public Guid Id { get; set; }

        public string Link { get; set; }

        public bool IsConfiguredForNative { get; set; }

        public bool UserCanCreate { get; set; }

        public bool CanSelectPerson { get; set; }

        public bool CanSelectInstitution { get; set; }

        public UiSettingsDto UiSettings { get; set; }

        /// <summary>
        /// Translations of the key<br/>
        /// Language Key, Translation Name
        /// </summary>
        public List<Tuple<string, string>> Translations { get; set; }

        /// <summary>
        /// Makes a shallow copy: UiSettings and Translations are the same objects in the clone. Use
        /// UiSettingsDto.Clone and a new list when the copy must change on its own.
        /// </summary>
        public FormTemplateItemDto TypedClone()
        {
            return MemberwiseClone() as FormTemplateItemDto;
        }
    }
}
