/*
 * Defines the configuration shape that FilterChainFactory reads. A section has an optional caption
 * and a filters collection of add, remove and clear entries. Each entry names a handler type and a
 * handler name, with optional name-value settings and an optional filterconfig child whose inner
 * XML is kept as a raw string. Entries are keyed by their type string.
 */
using System.Configuration;
using System.Xml;

namespace Welvolor.FilterChain
{
    internal class FilterChainConfigurationSection : ConfigurationSection
    {
        public FilterChainConfigurationSection()
        {
        }

        /// <summary>
        /// Gets or sets a custom <see cref="FilterChainHandlerConfigurationElement"/> collection.
        /// </summary>
        [ConfigurationProperty("filters",IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(FilterChainHandlerTypeCollection), AddItemName = "add", 
            ClearItemsName = "clear", RemoveItemName = "remove")]
        public FilterChainHandlerTypeCollection Processors
        {
            get
            {
                return ((FilterChainHandlerTypeCollection)(base["filters"]));
            }
        }

        /// <summary>
        /// Get and sets caption attribute of the chain
        /// </summary>
        [ConfigurationProperty("caption", IsRequired = false, IsKey = false)]
        public string Caption
        {
            get
            {
                return ((string)(base["caption"]));
            }
            set
            {
                base["caption"] = value;
            }
        }
    }

    internal class FilterChainHandlerTypeCollection
        : ConfigurationElementCollection
    {
        public FilterChainHandlerTypeCollection()
        {
        }

        /// <summary>
        /// AddRemoveClearMap lets the filters element use add, remove and clear children, so
        /// entries can be dropped as well as added.
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType
            => ConfigurationElementCollectionType.AddRemoveClearMap;

        protected override ConfigurationElement CreateNewElement()
        {
            return new FilterChainHandlerConfigurationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Keying on the type string means two entries with the same type share one key.
            return ((FilterChainHandlerConfigurationElement)element).HandlerType;
        }

        public FilterChainHandlerConfigurationElement this[int index]
        {
            get
            {
                return (FilterChainHandlerConfigurationElement)BaseGet(index);
            }
            set
            {
                // Replaces the element at that position by removing it before inserting the new
                // one at the same index.
                if (BaseGet(index) != null)
                    BaseRemoveAt(index);

                this.BaseAdd(index, value);
            }
        }

        public FilterChainHandlerConfigurationElement this[string stepType]
        {
            get
            {
                return (FilterChainHandlerConfigurationElement)BaseGet(stepType);
            }
        }

        public int IndexOf(FilterChainHandlerConfigurationElement step)
        {
            return BaseIndexOf(step);
        }

        public void Add(FilterChainHandlerConfigurationElement step)
        {
            BaseAdd(step);
        }

        protected override void BaseAdd(ConfigurationElement element)
        {
            // Passes false, so adding an entry whose type key is already present does not throw.
            BaseAdd(element, false);
        }

        public void Remove(FilterChainHandlerConfigurationElement step)
        {
            // Removes by the element's type key, and only when BaseIndexOf finds that element in
            // the collection.
            if (BaseIndexOf(step) >= 0)
                BaseRemove(step.HandlerType);
        }

        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }

        public void Remove(string stepType)
        {
            BaseRemove(stepType);
        }

        public void Clear()
        {
            BaseClear();
        }
    }

    internal class FilterChainHandlerConfigurationElement
        : ConfigurationElement
    {
        /// <summary>
        /// Stays empty when the entry has no filterconfig child, and that empty string is then what
        /// the filter's Init receives.
        /// </summary>
        private string _xmlconfig = string.Empty;
        public FilterChainHandlerConfigurationElement() { }
        public FilterChainHandlerConfigurationElement(string type) : this()
        {
            HandlerType = type;
        }

        [ConfigurationProperty("type", IsRequired = true, IsKey = true)]
        public string HandlerType
        {
            get
            {
                return ((string)(base["type"]));
            }
            set
            {
                base["type"] = value;
            }
        }

        [ConfigurationProperty("name", IsRequired = true, IsKey = false)]
        public string HandlerName
        {
            get
            {
                return ((string)(base["name"]));
            }
            set
            {
                base["name"] = value;
            }
        }

        [ConfigurationProperty("settings",IsDefaultCollection = false, IsRequired = false)]
        [ConfigurationCollection(typeof(NameValueConfigurationCollection))]
        public NameValueConfigurationCollection Settings
        {
            get
            {
                return (NameValueConfigurationCollection)base["settings"];
            }
        }

        public string FilterConfig
        {
            get { return _xmlconfig; }
            set { _xmlconfig = value; }
        }

        protected override bool OnDeserializeUnrecognizedElement(string elementName, XmlReader reader)
        {
            // The configuration system calls this for child elements with no matching property.
            // Claiming filterconfig lets arbitrary filter-specific XML sit inside an entry, and if
            // several appear the last one wins. Any other unknown element returns false and is
            // reported as a configuration error.
            if (elementName == "filterconfig")
            {
                _xmlconfig = reader.ReadInnerXml();
                return true;
            }
            return false;
        }
    }
}
