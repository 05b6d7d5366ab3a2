/*
 * Turns an object graph into an XmlDocument under a "source" root by reflection, for use as XSLT
 * input. GetXmlData chooses what to serialize from Data, ToXml creates or reuses the document, and
 * processObject walks dictionaries, strings and public properties. It hands scalars to the
 * processPrimitiveData overloads and collections to the processListData overloads, which call back
 * into processObject for nested items. Dictionary keys produce "entry" elements and properties
 * produce "property" elements, each with a name attribute.
 */
using Welvolor.Templates;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Dalnetix.Templates;

public class XmlSerializerDataAdapterV2 : IDataAdapter, IDalnetixDataAdapter
{

    private static readonly ILogger Log = Serilog.Log.ForContext<XmlSerializerDataAdapterV2>();

    public virtual object Data { get; set; }
    /// <summary>
    /// These adapter options are not supported, and reading or writing any of them throws
    /// NotSupportedException.
    /// </summary>
    public bool IsPdf { set => throw new NotSupportedException(); get => throw new NotSupportedException(); }
    public bool IncludeSeed { set => throw new NotSupportedException(); get => throw new NotSupportedException(); }
    public bool UseDocX { set => throw new NotSupportedException(); get => throw new NotSupportedException(); }
    public byte[] SeedImage { set => throw new NotSupportedException(); get => throw new NotSupportedException(); }
    public string CreateUserLogin { set => throw new NotSupportedException(); get => throw new NotSupportedException(); }

    /// <summary>
    /// The XSLT renderer adds these as stylesheet parameters; when null, the renderer falls back to
    /// the processing context's parameters.
    /// </summary>
    public Dictionary<string, object> XSLTParameters
    {
        get; set;
    }

    /// <summary>
    /// A context with a Dto is serialized as that Dto, and its OutputData, when present, is merged
    /// into the same document under the same root; a context without a Dto, or any other Data, is
    /// serialized as is.
    /// </summary>
    public virtual IXPathNavigable GetXmlData()
    {
        if (Data is IDalnetixDataContext dalnetixData)
        {

            if (dalnetixData.Dto != null)
            {
                IXPathNavigable ret = ToXml(dalnetixData.Dto);
                // Merging reuses the first document, so with dictionaries a Dto of {"a": 1} and
                // OutputData of {"a": 2} give one entry a holding 1. Property elements have no
                // such check and are added again.
                if (dalnetixData.OutputData != null) ret = ToXml(dalnetixData.OutputData, (XmlDocument)ret);
                return ret;
            }

        } else
        {
            return ToXml(Data);
        }

        return ToXml(Data);
    }

    /// <summary>
    /// With mdoc, the existing "source" root is found and reused, so a second call adds children to
    /// the same root rather than a second root, which XmlDocument would reject; without it, a fresh
    /// document gets a new root.
    /// </summary>
    public IXPathNavigable ToXml(object data, XmlDocument mdoc=null)
    {
        XmlDocument doc = new XmlDocument();
        if (mdoc != null) doc = mdoc;

        XmlNode ret = doc.SelectSingleNode("source");
        if (ret == null) ret = doc.CreateNode(XmlNodeType.Element, "source", null);
        doc.AppendChild(ret);

        processObject(ret, data);
        return doc;
    }

    private void processObject(XmlNode source, object data)
    {

        // Dictionary values are classified by runtime type: value types and strings become
        // entries, other enumerables become lists, and ObjectWithIdDto values become nested
        // elements named by the key. Null values and values of any other type produce nothing.
        if (data is IDictionary)
        {
            var dict = data as IDictionary;
            foreach (var key in dict.Keys)
            {
                var val = dict[key];
                if (val != null)
                {
                    var valtype = val.GetType();
                    if (valtype.IsPrimitive || valtype.IsValueType || (typeof(string).IsAssignableFrom(valtype)))
                    {
                        processPrimitiveData(source, key.ToString(), val, valtype);
                    }
                    else if (typeof(IEnumerable).IsAssignableFrom(valtype))
                    {
                        processListData(source, key.ToString(), val, valtype);
                    }
                    else if (typeof(ObjectWithIdDto).IsAssignableFrom(valtype))
                    {
                        XmlNode objectNode = source.OwnerDocument.CreateNode(XmlNodeType.Element, key.ToString(), null);
                        source.AppendChild(objectNode);
                        processObject(objectNode, val);
                    }
                }
            }

            return;
        }

        // A string as the whole object becomes the node's text; string list items arrive here, so
        // ["x", "y"] gives two items with text x and y.
        if (data is string)
        {
            processString(source, data);
            return;
        }

        // Properties are classified by declared type in this order, so structs such as DateTime,
        // decimal or Guid count as scalars first; reference types that are neither
        // ObjectWithIdDto, dictionary nor enumerable are left out without a log entry.
        foreach (var pi in data.GetType().GetProperties())
        {
            if (!pi.CustomAttributes.Any(x => x.AttributeType == typeof(XmlIgnoreAttribute)))
            {
                if (pi.PropertyType.IsPrimitive || pi.PropertyType.IsValueType || (typeof(string).IsAssignableFrom(pi.PropertyType)))
                {
                    processPrimitiveData(source, pi, data);
                }
                else if (typeof(ObjectWithIdDto).IsAssignableFrom(pi.PropertyType))
                {
                    // The element is attached only when the value is non-null, so a null DTO
                    // property leaves nothing in the XML.
                    XmlNode objectNode = source.OwnerDocument.CreateNode(XmlNodeType.Element, pi.Name, null);
                    var objstr = pi.GetValue(data) != null ? pi.GetValue(data) as ObjectWithIdDto : null;
                    if (objstr != null)
                    {
                        source.AppendChild(objectNode);
                        processObject(objectNode, objstr);
                    }
                }
                else if (typeof(IDictionary).IsAssignableFrom(pi.PropertyType))
                {
                    // Unlike the DTO case, this element is attached even when the value is null,
                    // which gives an empty element; only scalar and enumerable values are written,
                    // and nested DTOs inside it are skipped.
                    XmlNode dictNode = source.OwnerDocument.CreateNode(XmlNodeType.Element, pi.Name, null);
                    source.AppendChild(dictNode);
                    var objdict = pi.GetValue(data) != null ? pi.GetValue(data) as IDictionary : null;
                    if (objdict != null)
                    {
                        foreach (var key in objdict.Keys)
                        {
                            var val = objdict[key];
                            if (val != null)
                            {
                                var valtype = val.GetType();
                                if (valtype.IsPrimitive || valtype.IsValueType || (typeof(string).IsAssignableFrom(valtype)))
                                {
                                    processPrimitiveData(dictNode, key.ToString(), val, valtype);
                                }
                                else if (typeof(IEnumerable).IsAssignableFrom(valtype))
                                {
                                    processListData(dictNode, key.ToString(), val, valtype);
                                }
                            }
                        }
                    }
                }
                else if (typeof(IEnumerable).IsAssignableFrom(pi.PropertyType))
                {
                    processListData(source, pi, data);
                }

            }
            else
            {
                // Properties marked with XmlIgnore are left out and logged at Information level.
                Log.Information("Property ignored {0}", pi.Name);
            }
        }
    }

    /// <summary>
    /// Property scalars are written as plain text with invariant formatting, except dates, which
    /// use the short date pattern of the CultureHelper culture, or the invariant culture when none
    /// is available.
    /// </summary>
    private void processPrimitiveData(XmlNode pNode, PropertyInfo pi, object data)
    {
        var props = pNode.OwnerDocument.CreateElement("property");
        props.SetAttribute("name", pi.Name);
        if (typeof(DateTime).IsAssignableFrom(pi.PropertyType) || typeof(DateTime?).IsAssignableFrom(pi.PropertyType))
        {
            props.InnerText = pi.GetValue(data) != null ? ((DateTime)pi.GetValue(data)).ToString("d", CultureHelper.CultureProvider?.CurrentCulture ?? CultureInfo.InvariantCulture) : null;
        }
        else
            props.InnerText = pi.GetValue(data) != null ? Convert.ToString(pi.GetValue(data), CultureInfo.InvariantCulture) : null;
        pNode.AppendChild(props);
    }

    private void processString(XmlNode pNode, object data)
    {
        pNode.InnerText = data.ToString();
    }

    private void processPrimitiveData(XmlNode pNode, string key, object val, Type valtype)
    {
        // An entry with the same name already under the node wins, so the first value written for
        // a key is kept and later ones are dropped.
        var prop = pNode.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == "entry" && x.GetAttribute("name") == key);
        if (prop != null) return;


        prop = pNode.OwnerDocument.CreateElement("entry");
        prop.SetAttribute("name", key);
        // Dictionary scalars use the current culture for all values, not only dates, and go into a
        // CDATA section, so characters such as < are not escaped. A decimal 1.5 under a culture
        // with a comma separator becomes 1,5 here but 1.5 as a property.
        if (typeof(DateTime).IsAssignableFrom(valtype))
        {
            prop.InnerText = val != null ? ((DateTime)val).ToString("d", CultureHelper.CultureProvider?.CurrentCulture ?? CultureInfo.InvariantCulture) : null;
        }
        else if (val != null)
        {
            var valnode = prop.OwnerDocument.CreateCDataSection(Convert.ToString(val, CultureHelper.CultureProvider?.CurrentCulture ?? CultureInfo.InvariantCulture));
            prop.AppendChild(valnode);
        }
        else
            prop.InnerText = null;
        pNode.AppendChild(prop);
    }
    /// <summary>
    /// Each element of the list becomes an "item" child: a primitive or decimal is its text, a null
    /// leaves it empty and anything else is serialized recursively. As with entries, an existing
    /// list with the same name is kept and the new one is skipped.
    /// </summary>
    private void processListData(XmlNode pNode, string key, object data, Type valtype)
    {
        var prop = pNode.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.Name == "list" && x.GetAttribute("name") == key);
        if (prop != null) return;

        prop = pNode.OwnerDocument.CreateElement("list");
        prop.SetAttribute("name", key);

        var val = data != null ? data as IEnumerable : null;
        if (val != null)
        {
            pNode.AppendChild(prop);
            foreach (var item in val)
            {
                XmlNode objectNode = prop.OwnerDocument.CreateNode(XmlNodeType.Element, "item", null);
                prop.AppendChild(objectNode);
                if (item != null && (item.GetType().IsPrimitive || item is decimal))
                    objectNode.InnerText = Convert.ToString(item, CultureHelper.CultureProvider?.CurrentCulture ?? CultureInfo.InvariantCulture);
                else if (item != null)
                    processObject(objectNode, item);
            }
        }
    }

    /// <summary>
    /// The property version does no duplicate check, a null collection adds nothing, and primitive
    /// items use invariant formatting, as properties do.
    /// </summary>
    private void processListData(XmlNode pNode, PropertyInfo pi, object data)
    {
        var prop = pNode.OwnerDocument.CreateElement("list");
        prop.SetAttribute("name", pi.Name);

        var val = pi.GetValue(data) != null ? pi.GetValue(data) as IEnumerable : null;
        if (val != null)
        {
            pNode.AppendChild(prop);
            foreach (var item in val)
            {
                XmlNode objectNode = prop.OwnerDocument.CreateNode(XmlNodeType.Element, "item", null);
                prop.AppendChild(objectNode);
                if (item != null && (item.GetType().IsPrimitive || item is decimal))
                    objectNode.InnerText = Convert.ToString(item, CultureInfo.InvariantCulture);
                else if (item != null)
                    processObject(objectNode, item);
            }
        }
    }

    /// <summary>
    /// No context is exposed, since GetContext returns null and SetData and PrepareData do nothing,
    /// so the input must be assigned through Data.
    /// </summary>
    public IDalnetixDataContext GetContext()
    {
        return null;
    }

    public void SetData(IDalnetixDataContext context)
    {

    }

    public void PrepareData()
    {
    }
}
