using System.Xml.XPath;

namespace Welvolor.Templates;

/// <summary>
/// Wraps input data so renderers can read it as an object or as XML.
/// </summary>
public interface IDataAdapter
{
	object Data { get; set; }

	/// <summary>
	/// Return the Xml representation of the data source
	/// </summary>
	IXPathNavigable GetXmlData();
}
