/*
 * Turns an object graph into XML by reflection under a "source" root. Each public, non-indexed
 * instance property becomes an element named after it: value types and strings become text,
 * enumerables become lists of Item children, and other objects are processed recursively. Null
 * objects and null lists produce no element, while null simple values produce an empty one.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;

namespace Welvolor.Templates;

public class XmlSerializerDataAdapter : IDataAdapter
{
	public virtual object Data { get; set; }

	

	#region DataAdapter Members

	public virtual IXPathNavigable GetXmlData()
	{
		return ToXml();
	}

	#endregion

	public IXPathNavigable ToXml()
	{
		//Create the XmlDocument.
		XmlDocument doc = new XmlDocument();

		//Add the new node to the document.
		XmlNode root = doc.CreateNode(XmlNodeType.Element, "source", null);
		doc.AppendChild(root);
		ProcessObject(root, Data);

		//Return the XmlDocument
		return doc;
	}

	private void ProcessObject(XmlNode source, object data)
	{
		foreach (PropertyInfo pi in data.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
		{
			if (pi.GetIndexParameters().Length > 0)
				continue;
			// Strings are tested here, before the IEnumerable branch, so they become text rather
			// than lists of characters.
			if (pi.PropertyType.IsPrimitive || pi.PropertyType.IsValueType ||
			    (typeof(string).IsAssignableFrom(pi.PropertyType)))
			{
				ProcessPrimitiveData(source, pi, data);
			}
			else if (typeof(IEnumerable).IsAssignableFrom(pi.PropertyType))
			{
				ProcessListData(source, pi, data);
			}
			else
			{
				XmlNode node = source.OwnerDocument.CreateNode(XmlNodeType.Element, pi.Name, null);
				object innerObject = pi.GetValue(data, null) != null ? pi.GetValue(data, null) : null;
				// The reference check skips a property that returns its own owner, which would
				// otherwise recurse forever.
				if (innerObject != null && innerObject != data)
				{
					source.AppendChild(node);
					ProcessObject(node, innerObject);
				}
			}
		}
	}

	private static void ProcessPrimitiveData(XmlNode pNode, PropertyInfo pi, object data)
	{
		XmlNode node = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, pi.Name, null);
		if (typeof(DateTime).IsAssignableFrom(pi.PropertyType))
		{
			var d = pi.GetValue(data, null);
			// Uses the current culture's short date format, which drops the time. DateTime? is a
			// value type but not assignable to DateTime, so it takes the ToString branch below and
			// keeps the time.
			node.InnerText = (d == null) ? string.Empty : ((DateTime)d).ToShortDateString();
		}
		else
		{
			var d = pi.GetValue(data, null);
			node.InnerText = d == null ? string.Empty : d.ToString();
		}

		pNode.AppendChild(node);
	}

	/// <summary>
	/// Each element becomes an "Item" child; a primitive or decimal is its text, a null leaves it empty.
	/// </summary>
	private void ProcessListData(XmlNode pNode, PropertyInfo pi, object data)
	{
		XmlNode node = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, pi.Name, null);

		IEnumerable o = (pi.GetValue(data, null) != null) ? pi.GetValue(data, null) as IEnumerable : null;
		if (o != null)
		{
			pNode.AppendChild(node);
			foreach (var t in o)
			{
				XmlNode xitem = node.OwnerDocument.CreateNode(XmlNodeType.Element, "Item", null);
				node.AppendChild(xitem);

				// Decimal is not primitive, so it is tested on its own. Other non-null items go to
				// ProcessObject and expand into their properties; a string item "abc", for
				// example, yields only a Length element holding 3.
				if (t != null && (t.GetType().IsPrimitive || t is decimal))
					xitem.InnerText = t.ToString();
				else if (t != null)
					ProcessObject(xitem, t);
			}
		}
	}
}
