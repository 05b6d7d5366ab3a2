/*
 * Holds one localized caption for a configuration field, identified by group key, field key and
 * language. Key is computed from these three values rather than stored, and it is serialized as
 * the XML element key next to value. The parameterless constructor creates a new Id, the other
 * takes one given by the caller, and Clone copies all settable values, with the Id copied only on
 * request.
 */
using System;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("LocalisationVO")]
    public class LocalisationVO : BEVO
    {
        public LocalisationVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Reuses a known Id instead of creating one, so the object matches an existing entry by
        /// its synchronization id.
        /// </summary>
        public LocalisationVO(Guid id)
        {
            Id = id;
        }

        [Synchronization]
        public string ModuleSettingsKey { get; set; }

        [Synchronization]
        public string ParentElement { get; set; }

        [Synchronization]
        [XmlElement("key")]
        public string Key
        {
            // Built on every read, so GroupKey "g", FieldKey "f" and Language "de" give
            // /config/fields/group[@key=''g'']/fields/field[@key=''f'']/caption[@lang=''de'']; the
            // setter discards any value, including during XML deserialization.
            get => $"/config/fields/group[@key=''{GroupKey}'']/fields/field[@key=''{FieldKey}'']/caption[@lang=''{Language}'']";
            set { }
        }

        [XmlElement("value")]
        [Synchronization]
        public string Value { get; set; }

        public string Language { get; set; }
        public string FieldKey { get; set; }
        public string GroupKey { get; set; }

        #region Methods

        public override AtVO Clone(bool pCloneId)
        {
            var clone = new LocalisationVO();
            if (pCloneId)
            {
                clone.Id = this.Id;
            }
            clone.ModuleSettingsKey = this.ModuleSettingsKey;
            clone.ParentElement = this.ParentElement;
            // Setting Key has no effect; the clone's Key comes from the GroupKey, FieldKey and
            // Language copied after it.
            clone.Key = this.Key;
            clone.Language = this.Language;
            clone.FieldKey = this.FieldKey;
            clone.GroupKey = this.GroupKey;
            clone.Value = this.Value;
            return clone;
        }

        #endregion
    }
}
