/*
 * Setting record whose structured payload lives in an XDocument rooted at <settings>. Subclasses
 * read and write it by name through protected typed helpers, so a setting can be exposed as a
 * property. Each helper looks up a direct child of the root by name. Scalars are that element's
 * text, lists are its child elements (<id> or <key>), and maps are child elements with key and
 * value attributes. Setters create the element on first use and overwrite or replace its content
 * after that. XmlSerializer skips Data, while StringData is a plain string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.ComponentModel;
using System.Globalization;

namespace welvolor.dalnetix.Core.Values
{
    public class ModuleSettingVO : BaseVO
    {
        #region Proporties

        public string Key { get; set; }

        public ApplicationTypeVO Application { get; set; }

        public SectionTypeVO Section { get; set; }

        public string Description { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// DATA
        /// 
        /// <![CDATA[
        ///  DATA pro ulozeni do databaze, je to serializovany XDocument objekt
        /// ]]>
        /// </summary>
        [XmlIgnore]
        public XDocument Data { get; set; }
        
        /// <summary>
        /// STRINGDATA
        /// 
        /// <![CDATA[
        ///  STRINGDATA pro ulozeni do databaze, je string, bud do XDocument nebo do melsi pole jako XML
        /// ]]>
        /// </summary>
        public string StringData { get; set; }

        public string Schema { get; set; }

        public bool Managed { get; set; }

        public Nullable<bool> ClientAdministrable { get; set; }

        #endregion

        public ModuleSettingVO()
            : this(Guid.Empty)
        {
        }

        /// <summary>
        /// Both constructors end here, so Data always starts as an empty &lt;settings /&gt; root,
        /// and the helpers rely on Data.Root existing.
        /// </summary>
        public ModuleSettingVO(Guid id)
            : base(id)
        {
            Data = XDocument.Parse("<settings />");
        }

        #region Methods

        /// <summary>
        /// Returns the element's text when it is non-empty. If the text is empty but the element
        /// has a first node, that node's XML is returned: for &lt;x&gt;&lt;a/&gt;&lt;/x&gt;, Value
        /// is "" and the result is "&lt;a /&gt;". A missing element, or one with no nodes, gives
        /// null.
        /// </summary>
        protected String GetValue(String name)
        {
            XElement el = Data.Root.Element(name);
            if (el == null)
                return null;

            if (!String.IsNullOrEmpty(el.Value))
                return el.Value;

            if (el.FirstNode != null)
            {
                return el.FirstNode.ToString();
            }

            return null;
        }

        /// <summary>
        /// A missing setting counts as false. A present value must parse as true or false,
        /// case-insensitive, or bool.Parse throws.
        /// </summary>
        protected bool GetBoolValue(String name)
        {
            String val = GetValue(name);
            return val != null && bool.Parse(val);
        }

        /// <summary>
        /// A missing setting gives Guid.Empty; a present but malformed value makes Guid.Parse
        /// throw.
        /// </summary>
        protected Guid GetGuidValue(String name)
        {
            string val = this.GetValue(name);
            return val == null ? Guid.Empty : Guid.Parse(val);
        }


        /// <summary>
        /// Returns -1 for missing or non-numeric text, so a stored -1 looks the same as absence.
        /// For example, "42" gives 42 and "abc" gives -1.
        /// </summary>
        protected int GetIntValue(String name)
        {
            int val;
            if(!Int32.TryParse(GetValue(name), out val))
                return -1;
            return val;
        }

        /// <summary>
        /// Missing, empty or unparsable text all give DateTime.MinValue. Parsing uses the invariant
        /// culture, matching the format SetValue writes.
        /// </summary>
        protected DateTime GetDateTimeValue(String name)
        {
            var dateValue = GetValue(name);
            if(string.IsNullOrEmpty(dateValue))
                return DateTime.MinValue;

            var dt = DateTime.MinValue;
            return DateTime.TryParse(dateValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ? dt : DateTime.MinValue;
        }

        /// <summary>
        /// Creates the element on first set; assigning Value replaces any child nodes. DateTime
        /// values are written with the invariant culture so GetDateTimeValue reads them back
        /// whatever the thread culture is. Other values use ToString, so a null value throws
        /// NullReferenceException.
        /// </summary>
        protected void SetValue(String name, Object value)
        {
            XElement el = Data.Root.Element(name);
            if (el == null)
            {
                el = new XElement(name);
                Data.Root.Add(el);
            }

            el.Value = value is DateTime ? ((DateTime)value).ToString(CultureInfo.InvariantCulture) : value.ToString();
        }

        /// <summary>
        /// Walks every descendant element, not only direct children, and turns each text into a
        /// Guid. The query is lazy, so a malformed id throws only when the result is enumerated.
        /// Pairs with the IValueObject overload of SetListValue, which writes &lt;id&gt; children.
        /// </summary>
        protected IEnumerable<Guid> GetIdListValue(String name)
        {
            XElement el = Data.Root.Element(name);
            if (el != null)
            {
                return el.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(idEl => new Guid(idEl.Value));
            }
            return new List<Guid>();
        }

        /// <summary>
        /// Same lazy descendant walk as GetIdListValue but yields the raw texts; pairs with the
        /// string overload of SetListValue.
        /// </summary>
        protected IEnumerable<string> GetKeyListValue(String name)
        {
            XElement el = Data.Root.Element(name);
            if (el != null)
            {
                return el.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => keyEl.Value);
            }
            return new List<string>();
        }

        /// <summary>
        /// Lazy: each descendant element needs a key attribute or enumeration throws. A missing
        /// value attribute gives a null value, and duplicate keys are kept as separate pairs.
        /// </summary>
        protected IEnumerable<KeyValuePair<string, string>> GetKeyValuePairValue(String name)
        {
            XElement el = Data.Root.Element(name);
            if (el != null)
            {
                return el.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new KeyValuePair<string, string>(keyEl.Attribute("key").Value, keyEl.Attribute("value") == null ? null : keyEl.Attribute("value").Value));
            }
            return new List<KeyValuePair<string, string>>();
        }

        /// <summary>
        /// A missing set element throws NullReferenceException here rather than returning empty.
        /// Each item becomes a dictionary from child local names to their texts. A child name
        /// repeated within one item makes Dictionary.Add throw.
        /// </summary>
        protected IEnumerable<Dictionary<string, string>> GetOptionSets(String setname, String itemname)
        {
            List<Dictionary<string,string>> data = new List<Dictionary<string,string>>();
            foreach (XElement item in Data.Root.Element(setname).Elements(itemname))
            {
                Dictionary<string, string> dd = new Dictionary<string, string>();
                foreach (XElement el in item.Elements())
                {
                    dd.Add(el.Name.LocalName, el.Value);
                }
                data.Add(dd);
            }
            return data;
        }

        /// <summary>
        /// Built eagerly: each descendant element needs both key and value attributes, and a
        /// duplicate key throws ArgumentException.
        /// </summary>
        protected Dictionary<string, string> GetDictionaryValue(String name)
        {
            XElement el = Data.Root.Element(name);
            if (el != null)
            {
                return el.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => keyEl).ToDictionary(el1 => el1.Attribute("key").Value, el1 => el1.Attribute("value").Value);
            }
            return new Dictionary<string, string>();
        }
        /// <summary>
        /// Same as GetDictionaryValue, but keys pass through int.Parse, so a non-numeric key throws
        /// FormatException.
        /// </summary>
        protected Dictionary<int, string> GetIntKeyDictionaryValue(String name)
        {
            XElement el = Data.Root.Element(name);
            if (el != null)
            {
                return el.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => keyEl).ToDictionary(el1 => int.Parse(el1.Attribute("key").Value), el1 => el1.Attribute("value").Value);
            }
            return new Dictionary<int, string>();
        }

        /// <summary>
        /// Replaces the element's content with one &lt;id&gt; child per object, in enumeration
        /// order; RemoveAll also drops attributes.
        /// </summary>
        protected void SetListValue(String name, IEnumerable<IValueObject> list)
        {
            XElement el = Data.Root.Element(name);
            if (el == null)
            {
                el = new XElement(name);
                Data.Root.Add(el);
            }
            else
            {
                el.RemoveAll();
            }

            foreach (IValueObject vo in list)
            {
                el.Add(new XElement("id", vo.Id));
            }
        }

        /// <summary>
        /// Same replace-all behaviour, writing &lt;key&gt; children that GetKeyListValue reads
        /// back.
        /// </summary>
        protected void SetListValue(String name, IEnumerable<string> list)
        {
            XElement el = Data.Root.Element(name);
            if (el == null)
            {
                el = new XElement(name);
                Data.Root.Add(el);
            }
            else
            {
                el.RemoveAll();
            }

            foreach (string value in list)
            {
                el.Add(new XElement("key", value));
            }
        }

        /// <summary>
        /// Maps each direct child node through convert, in document order. The foreach casts every
        /// node to XElement, so a text or comment node among the children throws
        /// InvalidCastException. A missing element gives an empty list.
        /// </summary>
        public List<T> GetComplex<T>(string name, Func<XElement, T> convert)
        {
            XElement el = Data.Root.Element(name);
            if (el == null)
            {
                return new List<T>();
            }

            List<T> ls = new List<T>();
            foreach (XElement xEl in el.Nodes())
            {
                T item = convert(xEl);
                ls.Add(item);
            }

            return ls;
        }
        #endregion


        #region Properties

        /// <summary>
        /// Empty string by default; because it is virtual, a derived class can supply its own key.
        /// </summary>
        public virtual string SettingsKey { get { return string.Empty; } }

        #endregion
    }
}
