/*
 * Writes text as a CDATA section after swapping any CDATA start or end marker for placeholder
 * text, because WriteCData rejects text that contains ]]>.
 */
using System;
using System.Xml;

namespace welvolor.Common.Utils
{
    public static class XmlWriterExtension
    {
        public static void WriteCDataSafe(this XmlTextWriter writer, string text)
        {
            writer.WriteCData(text.Replace("<![CDATA[", "#CDATA_START#").Replace("]]>", "#CDATA_END#"));
        }
    }
}
