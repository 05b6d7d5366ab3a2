using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;
using Welvolor.Templates;

namespace Welvolor.Templates;

/// <summary>
/// Exposes each readable public non-indexed property of Data as a property element under a source root, with
/// the name in an attribute and the value as text.
/// </summary>
public class PropertyDataAdapter : IDataAdapter
{
	public virtual object Data { get; set; }

	#region DataAdapter Members

	/// <summary>
	/// Data must be set; a null Data throws when its type is read.
	/// </summary>
	public virtual IXPathNavigable GetXmlData()
	{
		//Create the XmlDocument.
		XmlDocument doc = new XmlDocument();

		//Add the new node to the document.
		XmlNode root = doc.CreateNode(XmlNodeType.Element, "source", null);
		doc.AppendChild(root);
		
		//Process each property
		foreach(PropertyInfo pi in Data.GetType().GetProperties())
		{
			if (pi.CanRead && pi.GetIndexParameters().Length == 0)
				processSingleData(root, pi);
		}

		//Return the XmlDocument
		return doc;
	}

	private void processSingleData(XmlNode pNode, PropertyInfo pi)
	{
		//Add the element
		XmlNode node = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, "property", null);
		//Name it
		XmlAttribute prop = pNode.OwnerDocument.CreateAttribute("name");
		prop.Value = pi.Name;
		node.Attributes.Append(prop);

		var val = pi.GetValue(Data, null);
		// Null values become empty elements, so every processed property still gets one element.
		node.InnerText = val?.ToString() ?? string.Empty;
		pNode.AppendChild(node);
	}
	
	#endregion
}
