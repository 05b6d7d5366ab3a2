/*
 * Reads the text of a named child of an XML string's root element and falls back to a default.
 */
using System;
using System.Xml;

namespace Welvolor.Web.Mvc.Extensions
{
	public static class XmlHelperExtensions
	{
		public static string GetXmlElementValue(object xml, string element, string defaultvalue = "")
		{
			string returnvalue = "";
			var xstring = xml as string;
			if (!String.IsNullOrEmpty(xstring))
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(xstring);
				// Element is an XPath relative to the root, so "<r><a>x</a></r>" with "a" gives
				// "x". A missing node gives null, and malformed XML makes LoadXml throw.
				returnvalue = doc.DocumentElement.SelectSingleNode(element)?.FirstChild?.Value;
			}
			if (string.IsNullOrEmpty(returnvalue) && !string.IsNullOrEmpty(defaultvalue))
			{
				return defaultvalue;
			}
			return returnvalue;
		}
	}
}
