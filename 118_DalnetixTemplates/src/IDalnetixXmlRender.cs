using Welvolor.Templates;

namespace Dalnetix.Templates;

/// <summary>
/// A render that turns the adapter's XML into the document (the XSLT render); nothing beyond
/// IRender is called through it.
/// </summary>
public interface IDalnetixXmlRender : IRender
{
}
