/*
 * Parses enum names case-insensitively, either from a string or from an XML element's text.
 */
using System;
using System.Xml;

namespace Dalnetix.Core;

public static class EnumHelper
{
	public static T Parse<T>(string value) where T : struct
	{
		// Unknown names throw.
		return (T)Enum.Parse(typeof(T), value, true);
	}

	public static T ReadElementContentAsEnum<T>(this XmlReader reader) where T : struct
	{
		return Parse<T>(reader.ReadElementContentAsString());
	}
}
