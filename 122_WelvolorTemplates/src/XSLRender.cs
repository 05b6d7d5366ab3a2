/*
 * Renders by compiling the template's text as XSLT and applying it to the data adapter's XML view,
 * writing the result to the output stream. Only the concrete Template class is accepted, because
 * the stylesheet is read from its TextData. A new transform is compiled on every call.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;

namespace Welvolor.Templates;

public class XSLRender : IRender
{
	#region IRender Members

	public virtual void Render(ITemplate template, IDataAdapter data, Stream writer)
	{
		// This renderer only works with XML templates
        if(!(template is Template) )
        {
            throw new ArgumentOutOfRangeException("template", "Template has unsupported type: " + template.GetType());
        }

        XslCompiledTransform transform = CreateTransformClass( (Template)template); 

		// transforming with respect to the available data (using the data adapter)
        transform.Transform(data.GetXmlData(), null, writer);
	}

	#endregion

	protected static XslCompiledTransform CreateTransformClass(Template template)
	{
		if( template.TextData == null )
			throw new ArgumentNullException("template", "Template has no TextData");


		XslCompiledTransform xsl=new XslCompiledTransform();

		using StringReader reader = new StringReader(template.TextData);
		using XmlReader xreader = XmlReader.Create(reader);
		// Moves the reader to the xsl:stylesheet element, so the stylesheet may sit inside other
		// wrapping XML.
		xreader.ReadToDescendant("xsl:stylesheet");
		xsl.Load(xreader);
		return xsl;
	}
}
