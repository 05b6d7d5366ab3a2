/*
 * Helpers that other search objects use to read and write their XML by hand. Readers give a
 * default when an element is missing: false, -1, an empty string, null or an empty list. Object
 * lists are written and read as Id-only entries, and ReplaceListObjectsById can later swap such
 * entries for fully loaded objects.
 */
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace welvolor.dalnetix.Core.Values.SearchObjects
{
	public static class SerializationHelper
	{
		public static XElement GetRootElement(XmlReader reader)
		{
			// ReadOuterXml consumes the current element; the first descendant of the parsed
			// document is its root element.
			return XDocument.Parse(reader.ReadOuterXml()).Descendants().First();
		}

		public static XElement GetRootElement(string data)
		{
			return XDocument.Parse(data).Descendants().First();
		}

		/// <summary>
		/// A missing list element gives an empty list. Each entry becomes a new T with only its Id
		/// set, read from an Id child that must exist and hold a valid Guid.
		/// </summary>
		public static List<T> ParseIdList<T>(XElement root, string listName, string elementName) where T : IValueObject, new()
		{
			XElement list = root.Element(listName);
			if (list == null)
			{
				return new List<T>();
			}
			return list.Elements(elementName).Select(
				delegate(XElement el)
				{
					T val = new T();
					val.Id = new Guid(el.Element("Id").Value);
					return val;
				}).ToList();
		}

		public static T ParseEnum<T>(XElement root, string elementName) where T : struct
		{
			XElement e = root.Element(elementName);
			if (e == null)
			{
				return default(T);
			}
			// A missing element gives default(T), the enum's zero value. Enum.Parse accepts a
			// member name or a number, matched with case.
			return (T)Enum.Parse(typeof(T), e.Value);
		}

		public static void WriteList<T>(XmlWriter writer, IEnumerable<T> list, string listName, string elementName) where T : IValueObject
		{
			writer.WriteStartElement(listName);
			// A null list still writes an empty container, which ParseIdList reads back as an
			// empty list.
			if (list != null)
			{
				foreach (T val in list)
				{
					writer.WriteStartElement(elementName);
					writer.WriteElementString("Id", val.Id.ToString());
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
		}

		public static bool ParseBool(XElement root, string elementName)
		{
			XElement e = root.Element(elementName);
			if (e == null)
			{
				return false;
			}
			return bool.Parse(e.Value);
		}

		public static int ParseInt(XElement root, string elementName)
		{
			XElement e = root.Element(elementName);
			if (e == null)
			{
				// -1 matches the "not set" marker used for indexes elsewhere.
				return -1;
			}
			return int.Parse(e.Value);
		}

		public static DateTime? ParseDateTime(XElement root, string elementName)
		{
			XElement e = root.Element(elementName);
			if (e == null)
			{
				return null;
			}
			try
			{
				// Missing or unparseable text gives null and never throws; parsing uses the
				// invariant culture.
				if (DateTime.TryParse(e.Value, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out var result))
				{
					return result;
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		public static string ParseString(XElement root, string elementName)
		{
			XElement e = root.Element(elementName);
			if (e == null)
			{
				return string.Empty;
			}
			return e.Value;
		}

		public static T Deserialize<T>(this XElement element) where T : class, IXmlSerializable, new()
		{
			if (element == null)
			{
				return null;
			}
			// Renames the passed element to the type's name before reading, which changes the
			// caller's element.
			element.Name = typeof(T).Name;
			using XmlReader reader = element.CreateReader();
			// Puts the reader on the element, so ReadXml's ReadOuterXml sees the whole element.
			reader.MoveToContent();
			T output = new T();
			output.ReadXml(reader);
			return output;
		}

		public static void Serialize<T>(this XmlWriter writer, string elementName, T obj) where T : class, IXmlSerializable
		{
			// The wrapper element is what ReadXml later takes in as the root.
			writer.WriteStartElement(elementName);
			obj.WriteXml(writer);
			writer.WriteEndElement();
		}

		public static void ReplaceListObjectsById<T>(List<T> replacedList, List<T> availableValues) where T : IValueObject
		{
			if (replacedList == null || availableValues == null)
			{
				return;
			}
			// Each entry is replaced by the first available item with the same Id; entries with no
			// match stay as they are. A null list on either side changes nothing.
			for (int i = 0; i < replacedList.Count; i++)
			{
				T item = availableValues.FirstOrDefault((T av) => av.Id == replacedList[i].Id);
				if (item != null)
				{
					replacedList[i] = item;
				}
			}
		}
	}
}
