/*
 * Turns arbitrary data into an XmlDocument by reflection, under a root element named "source".
 * Dictionaries give "entry" elements for value-type and string values, and "list" elements for
 * enumerable values. Other objects give "property" elements for value-type and string properties,
 * and nested elements for ObjectWithIdDto properties. Their enumerable properties become "list"
 * elements whose "item" children are walked recursively with the same rules. GetContext returns
 * null, so DalnetixDataAdapterFactory attaches processing info to the data itself instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using Welvolor.Templates;
using Dalnetix.Core.Dto;

namespace Dalnetix.Templates;

public class XmlSerializerDataAdapter : IDataAdapter, IDalnetixDataAdapter
{
    #region IDataAdapter Members

    public virtual object Data { get; set; }

    public bool IsPdf { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }
    public bool IncludeSeed { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }
    public bool UseDocX { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }
    public byte[] SeedImage { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }
    public string CreateUserLogin { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }

    /// <summary>
    /// Plain storage here, not tied to any processing info as it is in BaseDalnetixDataAdapter.
    /// </summary>
    public Dictionary<string, object> XSLTParameters { get; set; }

    /// <summary>
    /// Builds a new document from the current Data on every call.
    /// </summary>
    public virtual IXPathNavigable GetXmlData()
    {
        return this.ToXml(this.Data);
    }
    #endregion

    #region Public
    /// <summary>
    /// Example: ToXml(new { Id = 5 }) gives &lt;source&gt;&lt;property
    /// name="Id"&gt;5&lt;/property&gt;&lt;/source&gt;. Null data throws NullReferenceException when
    /// its type is read.
    /// </summary>
    public IXPathNavigable ToXml(object data)
    {
        XmlDocument source = new XmlDocument();

        // Created with an empty namespace URI, like every element added below, so the whole
        // document is namespace-free.
        XmlNode source_node = source.CreateNode(XmlNodeType.Element, "source", string.Empty);
        source.AppendChild(source_node);

        processObject(source_node, data);

        return source;
    }
    #endregion

    #region Private
    private void processObject(XmlNode source, object data)
    {
        // IDictionary is checked first, so a dictionary-typed object is output by its keys, not by
        // its properties.
        var dict = data as IDictionary;
        if (dict != null)
        {
            // processing dictionaries - should contain only primitive values or Dto
            foreach (var key in dict.Keys)
            {
                // A null value produces no element for its key at all.
                var val = dict[key];
                
                if (val == null)
                    continue;
                
                Type valtype = val.GetType();

                // IsValueType covers primitives, enums, DateTime, decimal and other structs, each
                // written as one entry. Reference values that are neither strings nor enumerable,
                // such as a nested DTO, are skipped.
                if (valtype.IsPrimitive || valtype.IsValueType || typeof(string).IsAssignableFrom(valtype))
                {
                    // The element name comes from key.ToString(); for example, the key 42 gives
                    // name="42".
                    processPrimitiveData(source, key.ToString(), val, valtype);
                }
                else if (typeof(IEnumerable).IsAssignableFrom(valtype))
                {
                    processListData(source, key.ToString(), val, valtype);
                }
            }
        }
        else
        {
            // get only public properties
            foreach (PropertyInfo pi in data.GetType().GetProperties())
            {
                // Indexers need arguments to read, so they are skipped; string's Chars indexer is
                // one such case.
                if (pi.GetIndexParameters().Length > 0)
                    continue;
                // Structs of every kind, including enums and DateTime, are written as a single
                // property element from their string form.
                if (pi.PropertyType.IsPrimitive || pi.PropertyType.IsValueType || typeof(string).IsAssignableFrom(pi.PropertyType))
                {
                    // k=val
                    processPrimitiveData(source, pi, data);
                }
                // podobjekt - musime prechadzat
                else if (typeof(ObjectWithIdDto).IsAssignableFrom(pi.PropertyType))
                {
                    // The element is created first but attached only when the DTO value is
                    // non-null, so a null DTO leaves no element.
                    XmlNode property_node = source.OwnerDocument.CreateNode(XmlNodeType.Element, pi.Name, string.Empty);

                    ObjectWithIdDto subdata = pi.GetValue(data, null) != null ? pi.GetValue(data, null) as ObjectWithIdDto : null;
                    if (subdata != null)
                    {
                        source.AppendChild(property_node);
                        // The nested DTO follows the same rules, so its own properties appear
                        // inside the element named after the property.
                        processObject(property_node, subdata);
                    }
                }
                // zoznam objektov / poli...
                else if (typeof(IEnumerable).IsAssignableFrom(pi.PropertyType))
                {
                    // Strings were already handled above, so only non-string enumerables such as
                    // arrays and List<T> reach here. Reference-type properties that are neither
                    // DTOs nor enumerable produce nothing.
                    processListData(source, pi, data);
                }
            }
        }
    }

    private void processPrimitiveData(XmlNode pNode, PropertyInfo pi, object data)
    {
        XmlElement entry = pNode.OwnerDocument.CreateElement("property");
        entry.SetAttribute("name", pi.Name);
        
        // DateTime uses the current culture through ToString(), while every other value uses the
        // invariant culture. So 1.5 is always "1.5", but a date's text depends on the thread
        // culture. A DateTime? property fails this check and takes the invariant branch.
        if (typeof(System.DateTime).IsAssignableFrom(pi.PropertyType))
        { 
            entry.InnerText = pi.GetValue(data, null) != null ? ((DateTime)pi.GetValue(data, null)).ToString() : null;
        }
        else
        {
            entry.InnerText = pi.GetValue(data, null) != null ? Convert.ToString(pi.GetValue(data, null), CultureInfo.InvariantCulture) : null;
        }
            
        pNode.AppendChild(entry);
    }

    /// <summary>
    /// Same formatting as the property overload, but the element is named "entry" and its name
    /// comes from the dictionary key.
    /// </summary>
    private void processPrimitiveData(XmlNode pNode, string key, object val, Type valtype)
    {
        XmlElement entry = pNode.OwnerDocument.CreateElement("entry");
        entry.SetAttribute("name", key);

        if (typeof(System.DateTime).IsAssignableFrom(valtype))
        {
            // val is never null here, because processObject skips null dictionary values before
            // calling this.
            entry.InnerText = val != null ? ((DateTime)val).ToString() : null;
        }
        else
        {
            entry.InnerText = val != null ? Convert.ToString(val, CultureInfo.InvariantCulture) : null;
        }

        pNode.AppendChild(entry); 
    }

    /// <summary>
    /// Writes &lt;list name="key"&gt; with one &lt;item&gt; per element, in enumeration order. For
    /// example, the key "Tags" with [1, 2] gives &lt;list
    /// name="Tags"&gt;&lt;item&gt;1&lt;/item&gt;&lt;item&gt;2&lt;/item&gt;&lt;/list&gt;.
    /// </summary>
    private void processListData(XmlNode pNode, string key, object data, Type valtype)
    {
        XmlElement pThis_node = pNode.OwnerDocument.CreateElement("list");
        pThis_node.SetAttribute("name", key);

        // On the dictionary path the value is already non-null and enumerable, so the list element
        // is always attached.
        var list = data != null ? data as IEnumerable : null;
        
        if (list != null)
        {
            // there are items in the list
            pNode.AppendChild(pThis_node);

            foreach (object item in list)
            {
                XmlNode item_node = pThis_node.OwnerDocument.CreateNode(XmlNodeType.Element, "item", string.Empty);
                pThis_node.AppendChild(item_node);

                // Primitive and decimal items become the item's text and null items leave it empty.
                // Other items are walked as objects, so a string only gives its Length.
                if (item != null && (item.GetType().IsPrimitive || item is decimal))
                    item_node.InnerText = Convert.ToString(item, CultureInfo.InvariantCulture);
                else if (item != null)
                    this.processObject(item_node, item);
            }
        }
    }

    private void processListData(XmlNode pNode, PropertyInfo pi, object data)
    {
        XmlElement pThis_node = pNode.OwnerDocument.CreateElement("list");
        pThis_node.SetAttribute("name", pi.Name);

        // A null collection property produces no list element. An empty one produces an empty
        // <list name="..."/> with no items.
        var list = pi.GetValue(data, null) != null ? pi.GetValue(data, null) as IEnumerable : null;
        if (list != null)
        {
            // there are items in the list
            pNode.AppendChild(pThis_node);

            foreach (object item in list)
            {
                XmlNode item_node = pThis_node.OwnerDocument.CreateNode(XmlNodeType.Element, "item", string.Empty);
                pThis_node.AppendChild(item_node);

                // Same item rules as the dictionary overload. Non-primitive structs such as
                // DateTime are walked as objects, so a date item yields property elements such as
                // Day and Year instead of text.
                if (item != null && (item.GetType().IsPrimitive || item is decimal))
                    item_node.InnerText = Convert.ToString(item, CultureInfo.InvariantCulture);
                else if (item != null)
                    processObject(item_node, item);
            }
        }
    }

    /// <summary>
    /// Always null, so DalnetixDataAdapterFactory sets the processing info on the data when it
    /// implements IProcessingInfoDataContext.
    /// </summary>
    public IDalnetixDataContext GetContext()
    {
        return null;
    }

    /// <summary>
    /// Ignores the context; the adapter keeps whatever Data was assigned.
    /// </summary>
    public void SetData(IDalnetixDataContext context)
    {
    }

    /// <summary>
    /// Nothing to prepare, because the XML is built on demand in GetXmlData.
    /// </summary>
    public void PrepareData()
    {
    }
    #endregion
}
