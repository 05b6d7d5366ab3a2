/*
 * Stores module configuration as an XDocument (Data) and offers typed getters that read elements
 * under its root. Scalar getters look at one direct child of the root by name and convert its text
 * to string, bool, int, decimal or Guid, with fallback values. Collection getters mostly walk
 * every descendant element of a named child, at any depth, and build dictionaries or lists from
 * their attributes or text. Every getter expects Data and Data.Root to be non-null, which both
 * constructors set up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Dalnetix.Core.Domain;
using System.Xml.XPath;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class ModuleSetting:BusinessEntity
    {
        /// <summary>
        /// Type number 55. Starting from an empty &lt;settings/&gt; root lets a new instance answer
        /// every getter with its "missing" result instead of throwing.
        /// </summary>
        public ModuleSetting()
            : base()
        {
            BeTypeNumber = 55;
            this.Data = XDocument.Parse("<settings />");
        }

        /// <summary>
        /// this() runs first, and then Data is replaced by the same XDocument reference that ms
        /// holds. Key, Value and the other properties are not taken from ms.
        /// </summary>
        public ModuleSetting(ModuleSetting ms)
            : this()
        {
            this.Data = ms.Data;
        }

        public virtual string Key
        {
            get;
            set;
        }
        public virtual DramerexType Application
        {
            get;
            set;
        }
        public virtual DramerexType Section
        {
            get;
            set;
        }
        public virtual string Description
        {
            get;
            set;
        }
        /// <summary>
        /// XmlSerializer skips this property, so only the string properties such as Value and
        /// Schema appear in XML-serialized output.
        /// </summary>
        [XmlIgnore()]
        public virtual XDocument Data
        {
            get;
            set;
        }
        public virtual string Value
        {
            get;
            set;
        }
        public virtual string Schema
        {
            get;
            set;
        }
        public virtual bool Administrable { get; set; }

        /// <summary>
        /// XElement.Value joins all descendant text. When that text is empty but child nodes exist,
        /// the first node's markup is returned instead; for example,
        /// &lt;cols&gt;&lt;col/&gt;&lt;/cols&gt; gives "&lt;col /&gt;". The result is null when the
        /// element is missing or has no nodes.
        /// </summary>
        public virtual String GetValue(string name)
        {
            var el = Data.Root.Element(name);
            if (el == null) return null;
                        
            if (!String.IsNullOrEmpty(el.Value))
                return el.Value;
            else if (el.FirstNode != null)
                return el.FirstNode.ToString();
            return null;                     
           
        }

        /// <summary>
        /// Same lookup as GetValue(name), but defaultvalue replaces every null outcome.
        /// </summary>
        public virtual String GetValue(string name, string defaultvalue)
        {
            var el = Data.Root.Element(name);
            if (el == null) return defaultvalue;

            if (!String.IsNullOrEmpty(el.Value))
                return el.Value;
            else if (el.FirstNode != null)
                return el.FirstNode.ToString();
            return defaultvalue;

        }

        /// <summary>
        /// Reads a child of the given element, which must be non-null. Unlike the root overload it
        /// has no markup fallback, so an empty element gives null.
        /// </summary>
        public virtual String GetValue(XElement el, string name)
        {
            var x = el.Element(name);
            if (x == null) return null;

            if (!String.IsNullOrEmpty(x.Value))
                return x.Value;
      
            return null;

        }

        /// <summary>
        /// Missing or empty entries give false. Other text goes to Boolean.Parse, which throws
        /// FormatException on anything but true/false, including markup returned by GetValue.
        /// </summary>
        public virtual bool GetBoolValue(string name)
        {
            String v;
            v = GetValue(name);
            if (v == null)
                return false;

            return Boolean.Parse(v);
        }

        public virtual bool GetBoolValue(string name, bool defaultt)
        {
            var v = GetValue(name);
            if (v == null)
                return defaultt;
            return bool.Parse(v);
        }

        /// <summary>
        /// Both a missing value and unparsable text give -1, so a stored -1 cannot be told apart
        /// from them. int.TryParse returns false for null.
        /// </summary>
        public virtual int GetIntValue(string name)
        {
            int result;
            if (!int.TryParse(GetValue(name), out result))
                return -1;
            else
                return result;
        }

        /// <summary>
        /// Parsing uses the current culture, so a decimal separator that does not match it makes
        /// TryParse fail and gives zero.
        /// </summary>
        public virtual decimal GetDecimalValue(string name)
        {
            decimal result;
            if (!decimal.TryParse(GetValue(name), out result))
                return decimal.Zero;
            else
                return result;
        }

        /// <summary>
        /// def (0 unless given) covers a missing child, empty text and non-integer text.
        /// </summary>
        public virtual int GetIntValue(XElement el, string name, int def = 0)
        {
            int result;
            if (!int.TryParse(GetValue(el, name), out result))
                return def;
            else
                return result;
        }

        /// <summary>
        /// Missing entries give Guid.Empty. The Guid constructor throws FormatException on
        /// malformed text.
        /// </summary>
        public virtual Guid GetGuidValue(string name)
        {
            var v = GetValue(name);
            if (v == null)
                return Guid.Empty;
            return new Guid(v);
        }

        /// <summary>
        /// Each descendant element becomes one entry from its "key" and "value" attributes; for
        /// example, &lt;map&gt;&lt;i key="a" value="1"/&gt;&lt;/map&gt; gives {a:"1"}. A duplicate
        /// key makes ToDictionary throw, and a missing attribute throws NullReferenceException.
        /// </summary>
        public virtual Dictionary<string, string> GetDictionaryValue(string name)
        {
            var el = Data.Root.Element(name);
            if (el != null)
            {
                var result = el.DescendantNodes().Where(n => n is XElement).Cast<XElement>()
                .Select(keyEl => keyEl).ToDictionary(el => el.Attribute("key").Value, el => el.Attribute("value").Value);
                return result;
            }

            return new Dictionary<string, string>();           
        }

        /// <summary>
        /// Works like the name overload on an element the caller supplies; null gives an empty
        /// dictionary.
        /// </summary>
        public virtual Dictionary<string, string> GetDictionaryValue(XElement e)
        {
            
            if (e != null)
            {
                var result = e.DescendantNodes().Where(n => n is XElement).Cast<XElement>()
                .Select(keyEl => keyEl).ToDictionary(el => el.Attribute("key").Value, el => el.Attribute("value").Value);
                return result;
            }

            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Only direct children are read (Nodes, not DescendantNodes). Each child is keyed by
        /// keyAttribute, and its value maps all of its attributes, the key attribute included. For
        /// example, &lt;s&gt;&lt;c key="x" w="5"/&gt;&lt;/s&gt; gives {x:{key:"x", w:"5"}}.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, string>> GetDictionaryOfDictionary(string name, string keyAttribute = "key")
        {
            var el = Data.Root.Element(name);
            if (el != null)
            {
                var result = el.Nodes().Where(n => n is XElement).Cast<XElement>()
                .Select(keyEl => keyEl).ToDictionary(el => el.Attribute(keyAttribute).Value, el => el.Attributes().ToDictionary(a => a.Name.ToString(), a => a.Value));
                return result;
            }

            return new Dictionary<string, Dictionary<string, string>>();
        }

        /// <summary>
        /// Unlike the name overload this walks all descendants, so nested elements also need
        /// keyAttribute and join the same dictionary.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, string>> GetDictionaryOfDictionary(XElement e, string keyAttribute = "key")
        {            
            if (e != null)
            {
                var result = e.DescendantNodes().Where(n => n is XElement).Cast<XElement>()
                .Select(keyEl => keyEl).ToDictionary(el => el.Attribute(keyAttribute).Value, el => el.Attributes().ToDictionary(a => a.Name.ToString(), a => a.Value));
                return result;
            }

            return new Dictionary<string, Dictionary<string, string>>();
        }

        /// <summary>
        /// The XPath is evaluated relative to the root element, and only the first match is
        /// returned, or null when nothing matches.
        /// </summary>
        public virtual XElement GetElementUnderRootByXPath(string path)
        {
            return Data.Root.XPathSelectElement(path);
        }

        /// <summary>
        /// For each distinct keyAttribute value it rescans all descendants. It builds a map that
        /// starts with keyAttribute→value and then adds each matching element's "key"/"value" pair,
        /// keeping the first occurrence. For example, with keyAttribute "g", the elements &lt;i
        /// g="A" key="a" value="1"/&gt; and &lt;i g="A" key="a" value="2"/&gt; give {A:{g:"A",
        /// a:"1"}}. Every descendant must carry keyAttribute.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, string>> GetDictionaryOfItems(string name, string keyAttribute = "key")
        {
            Dictionary<string, Dictionary<string, string>> res = new Dictionary<string, Dictionary<string, string>>();
            XElement el = Data.Root.Element(name);
            if (el == null) return res;
            foreach(var key in el.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => keyEl.Attribute(keyAttribute).Value).Distinct())
            {
                Dictionary<string, string> o = new Dictionary<string, string>();
                o.Add(keyAttribute, key);
                el.DescendantNodes().Where(n => (n is XElement && (n as XElement).Attribute(keyAttribute).Value == key)).Cast<XElement>().ToList().ForEach(el => {
                    var atrkey = el.Attributes().FirstOrDefault(atr => atr.Name == "key")?.Value;
                    var atrvalue = el.Attributes().FirstOrDefault(atr => atr.Name == "value")?.Value;
                    if (!string.IsNullOrEmpty(atrkey) && !o.ContainsKey(atrkey))
                        o.Add(atrkey, atrvalue);
                });
                res[key] = o;
            }
            return res;
        }

        /// <summary>
        /// Reads every root child named name, since such children may repeat, and keys each one by
        /// its rootAttribute value. A later child with the same root key overwrites an earlier one.
        /// A child without the attribute produces a null key, and the indexer throws on it.
        /// </summary>
        public virtual Dictionary<string, Dictionary<string, string>> GetRootDictionaryOfKeyValueDictionary(string name, string rootAttribute, string keyAttribute, string valueAttribute)
        {
            Dictionary<string, Dictionary<string, string>> res = new Dictionary<string, Dictionary<string, string>>();
            var els = Data.Root.Elements(name).Select(el => new { Element = el, RootKey = el.Attributes().Where(atr => atr.Name == rootAttribute).Select(atr => atr.Value).FirstOrDefault() });
            if (els == null || !els.Any()) return res;
            
            foreach(var e in els)
            {
                res[e.RootKey] = e.Element.DescendantNodes().Where(n => n is XElement).Cast<XElement>()
                .Select(keyEl => new { Key = keyEl.Attribute(keyAttribute).Value, Value = keyEl.Attribute(valueAttribute).Value })
                .ToDictionary(kv => kv.Key, kv => kv.Value);
            }
    
            return res;
        }

        /// <summary>
        /// Returns one attribute map per descendant element, in document order. An element without
        /// attributes adds an empty map.
        /// </summary>
        public virtual List<Dictionary<string, string>> GetListOfDictionary(string name)
        {
            var el = Data.Root.Element(name);
            if (el != null)
            {
                var result =  el.DescendantNodes().Where(n => n is XElement).Cast<XElement>()
                    .Select(keyEl => keyEl).Select(el => el.Attributes().ToDictionary(a => a.Name.ToString(), a => a.Value));
                  
                return result.ToList();
            }
        
            return new List<Dictionary<string, string>>();
        }

        /// <summary>
        /// Same grouping as GetRootDictionaryOfKeyValueDictionary, but each root key holds the list
        /// of all descendants' attribute maps.
        /// </summary>
        public virtual Dictionary<string, List<Dictionary<string, string>>> GetDictionaryOfListOfDictionary(string name, string rootAttribute)
        {
            Dictionary<string, List<Dictionary<string, string>>> res = new Dictionary<string, List<Dictionary<string, string>>>();
            var els = Data.Root.Elements(name).Select(el => new { Element = el, RootKey = el.Attributes().Where(atr => atr.Name == rootAttribute).Select(atr => atr.Value).FirstOrDefault() });
            if (els == null || !els.Any()) return res;

            foreach (var e in els)
            {
                res[e.RootKey] = e.Element.DescendantNodes().Where(n => n is XElement).Cast<XElement>()
                .Select(keyEl => keyEl).Select(el => el.Attributes().ToDictionary(a => a.Name.ToString(), a => a.Value)).ToList();
            }

            return res;
        }

        /// <summary>
        /// The result is a deferred query: it reads Data when enumerated, so later edits are
        /// visible and a missing "key" attribute throws only then. A missing "value" gives null,
        /// and duplicate keys are kept.
        /// </summary>
        public virtual IEnumerable<KeyValuePair<string, string>> GetKeyValuePairValue(string name) 
        {
            var el = Data.Root.Element(name);
            if (el != null)
            {
                var result = el.DescendantNodes().Where(n => n is XElement).Cast<XElement>()
                .Select(keyEl => new KeyValuePair<string, string>(keyEl.Attribute("key").Value, keyEl.Attribute("value")==null?null:keyEl.Attribute("value").Value));
                return result;
            }

            IEnumerable<KeyValuePair<string, string>> lr = new List<KeyValuePair<string, string>>();
            return lr;
        }

        /// <summary>
        /// Deferred like the other sequence getters. An element without a "value" attribute throws
        /// during enumeration.
        /// </summary>
        public virtual IEnumerable<string> GetItemListAttrValue(string name)
        {
            var el = Data.Root.Element(name);
            if (el != null)
            {
                var result = el.DescendantNodes().Where(n => n is XElement).Cast<XElement>()
                .Select(keyEl => keyEl.Attribute("value").Value);
                return result;
            }

            IEnumerable<string> lr = new List<string>();
            return lr;
        }

        /// <summary>
        /// Yields each descendant's full text, so nested elements repeat text:
        /// &lt;l&gt;&lt;a&gt;&lt;b&gt;y&lt;/b&gt;&lt;/a&gt;&lt;/l&gt; gives "y" twice.
        /// </summary>
        public virtual IEnumerable<string> GetKeyListValue(String name)
        {
            var el = Data.Root.Element(name); 
            if(el != null)
            {
                var result = el.DescendantNodes().Where(n => n is XElement).Cast<XElement>()
                .Select(keyEl => keyEl.Value);
                return result;
            }

            IEnumerable<string> lr = new List<string>();
            return lr;
        }
        /// <summary>
        /// Looks two levels down (setname/itemname). The null-conditional lets a missing set give
        /// an empty sequence instead of throwing.
        /// </summary>
        protected IEnumerable<string> GetKeyListValueFromSet(String setname, String itemname )
        {
            var el = Data.Root.Element(setname)?.Element(itemname); 
            if(el != null)
            {
                var result = el.DescendantNodes().Where(n => n is XElement).Cast<XElement>()
                .Select(keyEl => keyEl.Value);
                return result;
            }

            IEnumerable<string> lr = new List<string>();
            return lr;
        }
       /// <summary>
       /// Each element's text is parsed with the Guid constructor during enumeration, so malformed
       /// text throws at that point, not here.
       /// </summary>
       protected IEnumerable<Guid> GetIdListValueFromSet(String setname, String itemname )
        {
            var el = Data.Root.Element(setname)?.Element(itemname); 
            if(el != null)
            {
                var result = el.DescendantNodes().Where(n => n is XElement).Cast<XElement>()
                .Select(keyEl =>  new Guid(keyEl.Value) );
                return result;
            }

            IEnumerable<Guid> lr = new List<Guid>();
            return lr;
        }
        public virtual IEnumerable<Guid> GetIdListValue(String name)
        {
            var el = Data.Root.Element(name); 
            if(el != null)
            {
                var result = el.DescendantNodes().Where(n => n is XElement).Cast<XElement>()
                .Select(idEl =>  new Guid(idEl.Value) );
                return result;
            }

            IEnumerable<Guid> lr = new List<Guid>();
            return lr;
        }
        /// <summary>
        /// Same rules as GetValue(name), but for root/setname/itemname. MwModuleSetting's flags
        /// read through it.
        /// </summary>
        protected String GetValueFromSet(String setname, String itemname)
        {
            var el = Data.Root.Element(setname)?.Element(itemname);
            if(el == null)  return null;
                        
            if (!String.IsNullOrEmpty(el.Value))
                return el.Value;
            else if (el.FirstNode != null)
                return el.FirstNode.ToString();
            return null;                     
           
        }

        /// <summary>
        /// The base class returns an empty key. MwModuleSetting overrides it with its own key.
        /// </summary>
        public virtual string SettingsKey
        {
            get { return string.Empty; }    
        }
    }
}
