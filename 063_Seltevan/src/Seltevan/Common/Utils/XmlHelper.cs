/*
 * Reads and writes typed values in an XmlDocument through attributes, child element text and CDATA
 * sections. Missing, empty or unparsable data becomes a caller-supplied default instead of an
 * exception. Shorter overloads pass fixed defaults (empty string, false, Guid.Empty, 0,
 * DateTime.MinValue) to the full versions. Booleans are stored as "yes"/"no" and Guids in braced
 * upper case. Doubles and dates are formatted and parsed with the thread culture temporarily set
 * to en-US, so text reads back the same under any culture. XPath queries built from values go
 * through xpathLiteral for quoting.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Threading;

namespace Seltevan.Common.Utils
{
	/// <summary>
	/// XML ile alakali ortak isleri yapar
	/// </summary>
	public class XmlHelper 
	{
		/// <summary>
		/// Private so the class is only used through its static members.
		/// </summary>
		private XmlHelper()
		{
		}


		#region GetNode

		public static string getNodeLocalizedValue(XmlNode pNode, string pSubNodeName, string pLanguage)
		{	
			// Prefers the child whose lang attribute equals pLanguage, then the one marked
			// default='yes', then the first child of that name. For example, name "title" and
			// language "tr" first tries title[@lang='tr']. No match at all gives an empty string.
			XmlNode x = pNode.SelectSingleNode(pSubNodeName +  "[@lang=" + xpathLiteral(pLanguage) + "]");
			if (x == null)
			{
				x = pNode.SelectSingleNode(pSubNodeName +  "[@default='yes']");
			}
			if (x == null)
			{
				x = pNode.SelectSingleNode(pSubNodeName);
			}

			if (x != null)
				return x.InnerText;
			else
				return "";
		}

		// string attribute
		public static string getNodeStringAttributeValue(XmlNode pNode, string pAttributeName, string pDefaultValue)
		{
			// pNode must not be null here. An attribute that exists with an empty value returns
			// the empty string, not the default.
			if (pNode.Attributes[pAttributeName] != null)
			{
				return pNode.Attributes[pAttributeName].Value;
			}
			else
			{
				return pDefaultValue;
			}
		}


		public static string getNodeStringAttributeValue(XmlNode pNode, string pAttributeName)
		{
			return getNodeStringAttributeValue(pNode, pAttributeName, "");
		}

		// yes-no attribute

		public static bool getNodeYesNoAttributeValue(XmlNode pNode, string pAttributeName, bool pDefaultValue)
		{
			// Only the exact, case-sensitive text "yes" is true; "Yes", "no" or anything else is
			// false. A null node or missing attribute gives the default.
			if ((pNode != null) && (pNode.Attributes[pAttributeName] != null))
			{
				return pNode.Attributes[pAttributeName].Value.Equals("yes");
			}
			else
			{
				return pDefaultValue;
			}
		}

		public static bool getNodeYesNoAttributeValue(XmlNode pNode, string pAttributeName)
		{
			return getNodeYesNoAttributeValue(pNode, pAttributeName, false);
		}

		// guid attribute

		public static Guid getNodeGuidAttributeValue(XmlNode pNode, string pAttributeName, Guid pDefaultValue)
		{
			Guid retv;
			// A missing or empty attribute returns the default directly. Text that the Guid
			// constructor rejects is caught and also yields the default.
			if ((pNode.Attributes[pAttributeName] != null) && (!pNode.Attributes[pAttributeName].Value.Equals("")))
			{
				try
				{
					retv = new Guid(pNode.Attributes[pAttributeName].Value);
				}
				catch
				{
					retv = pDefaultValue;
				}
			}
			else
			{
				return pDefaultValue;
			}
			return retv;
		}

		public static Guid getNodeGuidAttributeValue(XmlNode pNode, string pAttributeName)
		{
			return getNodeGuidAttributeValue(pNode, pAttributeName, Guid.Empty);
		}


		// int attribute

		public static int getNodeIntAttributeValue(XmlNode pNode, string pAttributeName, int pDefaultValue)
		{
			int retv;
			if ((pNode.Attributes[pAttributeName] != null) && (!pNode.Attributes[pAttributeName].Value.Equals("")))
			{
				try
				{
					// int.Parse uses the current culture here, unlike the double and date readers.
					// Text such as "12abc", or a value beyond int range, is caught and returns the
					// default.
					retv = int.Parse(pNode.Attributes[pAttributeName].Value);
				}
				catch
				{
					retv = pDefaultValue;
				}
			}
			else
			{
				return pDefaultValue;
			}
			return retv;
		}

		public static int getNodeIntAttributeValue(XmlNode pNode, string pAttributeName)
		{
			return getNodeIntAttributeValue(pNode, pAttributeName, 0);
		}

		// double attribute

		public static double getNodeDoubleAttributeValue(XmlNode pNode, string pAttributeName, double pDefaultValue)
		{
			double retv;
			if ((pNode.Attributes[pAttributeName] != null) && (!pNode.Attributes[pAttributeName].Value.Equals("")))
			{
				System.Globalization.CultureInfo lastCult = CultureInfo.CurrentCulture;
				try
				{
					// Parsing under en-US makes "." the decimal separator, so "1.5" reads as 1.5
					// even when the thread culture uses a comma. The previous culture is restored
					// on both the success and failure paths.
					Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-Us");
					retv = double.Parse(pNode.Attributes[pAttributeName].Value);
					Thread.CurrentThread.CurrentCulture = lastCult;
				}
				catch
				{
					Thread.CurrentThread.CurrentCulture = lastCult;
					retv = pDefaultValue;
				}
			}
			else
			{
				return pDefaultValue;
			}
			return retv;
		}

		public static double getNodeDoubleAttributeValue(XmlNode pNode, string pAttributeName)
		{
			return getNodeDoubleAttributeValue(pNode, pAttributeName, 0d);
		}


		// datetime

		public static DateTime getNodeDateTimeAttributeValue(XmlNode pNode, string pAttributeName, DateTime pDefaultValue)
		{
			DateTime retv;
			if ((pNode.Attributes[pAttributeName] != null) && (!pNode.Attributes[pAttributeName].Value.Equals("")))
			{
				System.Globalization.CultureInfo lastCult = CultureInfo.CurrentCulture;
				try
				{
					Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-Us");
					// Uses the same culture swap as the double reader, so month/day order follows
					// en-US.
					retv = DateTime.Parse(pNode.Attributes[pAttributeName].Value);
					Thread.CurrentThread.CurrentCulture = lastCult;
				}
				catch
				{
					Thread.CurrentThread.CurrentCulture = lastCult;
					retv = pDefaultValue;
				}
			}
			else
			{
				return pDefaultValue;
			}
			return retv;
		}

		public static DateTime getNodeDateTimeAttributeValue(XmlNode pNode, string pAttributeName)
		{
			return getNodeDateTimeAttributeValue(pNode, pAttributeName, DateTime.MinValue);
		}



		// sub node

		public static string getNodeSubNodeValue(XmlNode pNode, string pSubNodeName, string pDefaultValue)
		{
			// Returns the inner text of the first match, which joins all descendant text including
			// CDATA. A null node or no match gives the default.
			if (pNode == null)
			{
				return pDefaultValue;
			}
			XmlNode subNode = pNode.SelectSingleNode(pSubNodeName);
			if (subNode == null)
			{
				return pDefaultValue;
			}		
			return subNode.InnerText;
		}

		public static Guid getNodeSubNodeValueGuid(XmlNode pNode, string pSubNodeName)
		{
			return getNodeSubNodeValueGuid(pNode, pSubNodeName, Guid.Empty);
		}

		public static Guid getNodeSubNodeValueGuid(XmlNode pNode, string pSubNodeName, Guid pDefaultValue)
		{
			if (pNode == null)
			{
				return pDefaultValue;
			}
			XmlNode subNode = pNode.SelectSingleNode(pSubNodeName);
			if (subNode == null)
			{
				return pDefaultValue;
			}		
			// Parsing is delegated to getNodeValueGuid, so bad text also falls back to the
			// default.
			return getNodeValueGuid(subNode, pDefaultValue);
		}

		public static bool getNodeSubNodeYesNoAttributeValue(XmlNode pNode, string pSubNodeName, string pSubNodeAttributeName, bool pDefaultValue)
		{
			if (pNode == null)
			{
				return pDefaultValue;
			}
			XmlNode subNode = pNode.SelectSingleNode(pSubNodeName);
			if (subNode == null)
			{
				return pDefaultValue;
			}		
			return getNodeYesNoAttributeValue(subNode, pSubNodeAttributeName, pDefaultValue);
		}


		public static string getNodeSubNodeValue(XmlNode pNode, string pSubNodeName)
		{
			return getNodeSubNodeValue(pNode, pSubNodeName, "");
		}

		// node value
		public static string getNodeValue(XmlNode pNode, string pDefaultValue)
		{
			if (pNode == null)
			{
				return pDefaultValue;
			}
			return pNode.InnerText;
		}

		public static string getNodeValue(XmlNode pNode)
		{
			return getNodeValue(pNode, "");
		}

		public static Guid getNodeValueGuid(XmlNode pNode, Guid pDefaultValue)
		{
			if (pNode == null)
			{
				return pDefaultValue;
			}
			try
			{
				// The Guid constructor accepts several layouts, with or without braces. Any parse
				// failure returns the default.
				return new Guid(pNode.InnerText);
			}
			catch
			{
				return pDefaultValue;
			}
		}

		public static Guid getNodeValueGuid(XmlNode pNode)
		{
			return getNodeValueGuid(pNode, Guid.Empty);
		}

		#endregion


		#region SetNode

		// string attribute

		public static void setNodeAttribute(XmlNode pNode, string pAttributeName, string pValue)
		{
			// Reuses an existing attribute or creates one through the owner document, so pNode
			// must belong to a document.
			XmlAttribute xa = pNode.Attributes[pAttributeName];
			if (xa == null)
			{
				xa = pNode.OwnerDocument.CreateAttribute(pAttributeName);
				pNode.Attributes.Append(xa);
			}
			xa.Value = pValue;
		}

		// yes-no attribute

		public static void setNodeAttribute(XmlNode pNode, string pAttributeName, bool pValue)
		{
			// Writes the same "yes"/"no" text that getNodeYesNoAttributeValue recognizes.
			setNodeAttribute(pNode, pAttributeName, pValue ? "yes" : "no");
		}

		// guid attribute

		public static void setNodeAttribute(XmlNode pNode, string pAttributeName, Guid pValue)
		{
			// Stored braced and in upper case, which is the first spelling
			// xpathFindNodeByAttributeValue tries for Guids.
			setNodeAttribute(pNode, pAttributeName, "{" + pValue.ToString().ToUpper() + "}");
		}

		// double attribute

		public static void setNodeAttribute(XmlNode pNode, string pAttributeName, double pValue)
		{
			System.Globalization.CultureInfo lastCult = CultureInfo.CurrentCulture;
			// Formats under en-US so getNodeDoubleAttributeValue can read the text back. Because
			// int converts implicitly to double, an int argument binds to this overload rather
			// than the object one.
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-Us");
			string val = pValue.ToString();
			Thread.CurrentThread.CurrentCulture = lastCult;
			setNodeAttribute(pNode, pAttributeName, val);
		}

		// object attribute

		public static void setNodeAttribute(XmlNode pNode, string pAttributeName, object pValue)
		{
			// A null value is written as an empty attribute instead of failing.
			string val = "";
			if (pValue != null)
			{
				val = pValue.ToString();
			}
			setNodeAttribute(pNode, pAttributeName, val);
		}

		// datetime

		public static void setNodeAttribute(XmlNode pNode, string pAttributeName, DateTime pValue)
		{
			System.Globalization.CultureInfo lastCult = CultureInfo.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-Us");
			string val = pValue.ToString();
			Thread.CurrentThread.CurrentCulture = lastCult;
			setNodeAttribute(pNode, pAttributeName, val);
		}

		public static void setNodeAttribute(XmlNode pNode, string pAttributeName, DateTime pValue, string pFormat)
		{
			System.Globalization.CultureInfo lastCult = CultureInfo.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-Us");
			string val = pValue.ToString(pFormat);
			Thread.CurrentThread.CurrentCulture = lastCult;
			setNodeAttribute(pNode, pAttributeName, val);
		}


		public static void setNodeSubNodeCDataValue(XmlNode pNode, string pSubNodeName, string pValue)
		{
			setNodeSubNodeCDataValue(pNode, pSubNodeName, pValue, false);
		}
		public static void setNodeSubNodeCDataValue(XmlNode pNode, string pSubNodeName, string pValue, bool append)
		{
			if (pValue == null)
			{
				pValue = "";
			}
			XmlNode subNode = null;
			// With append set, no existing child is looked up, so a new element is always added
			// after any others with the same name.
			if (!append)
			{
				subNode = pNode.SelectSingleNode(pSubNodeName);
			}
			if (subNode == null)
			{
				subNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, pSubNodeName, pNode.NamespaceURI);
				pNode.AppendChild(subNode);
			}
			XmlNode subNodeCData = null;
			// Only the first CDATA child is reused; other children of the element stay as they
			// are.
			foreach (XmlNode tmpNode in subNode.ChildNodes)
			{
				if (tmpNode.NodeType == XmlNodeType.CDATA)
				{
					subNodeCData = tmpNode;						
					break;
				}
			}
			if (subNodeCData == null)
			{
				subNodeCData = pNode.OwnerDocument.CreateNode(XmlNodeType.CDATA, "", pNode.NamespaceURI);
				subNode.AppendChild(subNodeCData);
			}
			// CDATA markers inside the value are replaced with placeholder text, because a literal
			// "]]>" would end the section early; "a]]>b" is stored as "a#CDATA_END#b". The getters
			// in this class return the placeholders as stored.
			pValue = pValue.Replace("<![CDATA[", "#CDATA_START#");
			pValue = pValue.Replace("]]>", "#CDATA_END#");
			subNodeCData.Value = pValue;
		}

		public static void setNodeSubNodeValue(XmlNode pNode, string pSubNodeName, string pValue)
		{
			XmlNode subNode = pNode.SelectSingleNode(pSubNodeName);
			if (subNode == null)
			{
				subNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, pSubNodeName, pNode.NamespaceURI);
				pNode.AppendChild(subNode);
			}
			// Uses the same marker substitution as the CDATA setter. Assigning InnerText replaces
			// all existing children of the element with one text node.
			pValue = pValue.Replace("<![CDATA[", "#CDATA_START#");
			pValue = pValue.Replace("]]>", "#CDATA_END#");
			subNode.InnerText = pValue;
		}

		public static void setNodeSubNodeValue(XmlNode pNode, string pSubNodeName, System.Xml.XmlNamespaceManager pXmlNamespaceManager, string pSubNodeNamespace, string pValue)
		{
			// The lookup uses the namespace manager, and a created element takes pSubNodeNamespace
			// rather than the parent's namespace.
			XmlNode subNode = pNode.SelectSingleNode(pSubNodeName, pXmlNamespaceManager);
			if (subNode == null)
			{
				subNode = pNode.OwnerDocument.CreateNode(XmlNodeType.Element, pSubNodeName, pSubNodeNamespace);
				pNode.AppendChild(subNode);
			}
			pValue = pValue.Replace("<![CDATA[", "#CDATA_START#");
			pValue = pValue.Replace("]]>", "#CDATA_END#");
			subNode.InnerText = pValue;
		}


		public static XmlNode xpathFindNodeByAttributeValue(XmlNode pStartNode, string pNodePath, string pAttributeName, string pValue)
		{
			// pNodePath and pAttributeName are inserted as given; only the value is quoted,
			// through xpathLiteral.
			return pStartNode.SelectSingleNode(pNodePath + "[@" + pAttributeName + "=" + xpathLiteral(pValue) + "]");
		}

		public static XmlNode xpathFindNodeByAttributeValue(XmlNode pStartNode, string pNodePath, string pAttributeName, Guid pValue)
		{
			// XPath string comparison is exact, so four spellings are tried in turn: braced upper,
			// bare upper, braced lower, bare lower. The first hit wins, and null means none
			// matched.
			XmlNode foundNode = null;
			// kucuk-buyuk harf farklarindan da kurtulalim
			foundNode = xpathFindNodeByAttributeValue(pStartNode, pNodePath, pAttributeName, "{" + pValue.ToString().ToUpper() + "}");
			if (foundNode == null)
			{
				foundNode = xpathFindNodeByAttributeValue(pStartNode, pNodePath, pAttributeName, pValue.ToString().ToUpper());
			}
			if (foundNode == null)
			{
				foundNode = xpathFindNodeByAttributeValue(pStartNode, pNodePath, pAttributeName, "{" + pValue.ToString().ToLower() + "}");
			}
			if (foundNode == null)
			{
				foundNode = xpathFindNodeByAttributeValue(pStartNode, pNodePath, pAttributeName, pValue.ToString().ToLower());
			}
			return foundNode;
		}

		public static XmlNode xpathFindNodeByAttributeValue(XmlNode pStartNode, string pNodePath, string pAttributeName, bool pValue)
		{
			return xpathFindNodeByAttributeValue(pStartNode, pNodePath, pAttributeName, pValue ? "yes" : "no");
		}


		#endregion SetNode

		// builds a quoted XPath string literal for any value
		private static string xpathLiteral(string pValue)
		{
			// Returns single quotes when the value has none, otherwise double quotes when it has
			// no double quote, otherwise a concat() of pieces. For a'b"c the result is
			// concat('a',"'",'b"c'), where each single quote becomes a double-quoted piece. Null
			// yields the empty literal ''.
			if (pValue == null)
			{
				return "''";
			}
			if (pValue.IndexOf('\'') < 0)
			{
				return "'" + pValue + "'";
			}
			if (pValue.IndexOf('"') < 0)
			{
				return "\"" + pValue + "\"";
			}
			return "concat('" + pValue.Replace("'", "',\"'\",'") + "')";
		}

	}
}
