/*
 * Turns stored HTML email documents into editable body text and back. Parse pulls the "emailBody"
 * part, or its "html" child when present, from the template bytes into the data context.
 * AssembleTemplate reloads the event's template, swaps in the edited text with placeholders
 * replaced by their XPath values, and returns the whole document. Parsed documents sit for two
 * minutes in a static cache shared by all instances and are copied on each use.
 */
using Welvolor.Notification;
using Welvolor.Templates;
using Dalnetix.Common.Service.Contract.Notification;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Caching;
using System.Text;
using System.Xml.Linq;

namespace Dalnetix.Notification
{
    /// <summary>
    /// Implements TED processing for Xml serializer
    /// </summary>
    public class HtmlEmailStrategy : ITemplateProcessingStrategy
    {
        private static readonly byte[] _utf8preamble = new UTF8Encoding(true).GetPreamble();

        private static readonly MemoryCache _docCache = new MemoryCache("XDOC_CACHE");

        public ITemplateManager TemplateManager { get; set; }

        public void Parse(object docData, INotificationEvent ne, ITemplateProcessingDataContext edata)
        {
            // docData must be a byte array; a leading UTF-8 byte order mark is removed before
            // parsing.
            var part = GetPart("emailBody", BytesToStringWithoutBom((byte[])docData));
            edata.AddTemplatePart(part.ToString(SaveOptions.None), NotificationTemplatePartDto.PartType.Body);
        }

        public string AssembleTemplate(INotificationEvent ne, NotificationTemplateDto dto)
        {
            var nevent = ne as DalnetixEmailNotificationEvent;
            var template = TemplateManager.GetTemplate(nevent.Template);

            if (template == null) throw new TemplateNotFoundException();

            var textpart = dto.GetPart(NotificationTemplatePartDto.PartType.Body);

            // Placeholder tokens in the edited text are replaced before the text is merged into a
            // fresh copy of the template.
            var text = ReplacePlaceholders(textpart.Text, nevent.Placeholders);
            var part = GetPart("emailBody", BytesToStringWithoutBom((byte[])template.Data));
            // The stored text, the part as Parse hands it out, is parsed and its child nodes
            // replace the part's children, so the markup is kept as elements. A text that is not
            // well-formed markup is set as text.
            try
            {
                part.ReplaceNodes(XElement.Parse(text).Nodes());
            }
            catch (System.Xml.XmlException)
            {
                part.Value = text;
            }

            return part.Document.ToString(SaveOptions.None);
        }

        public byte[] AddElementToXml(XElement[] elements, object docData)
        {
            var xml = BytesToStringWithoutBom((byte[])docData);

            var doc = GetXDoc(xml);
            foreach (var element in elements)
            {
                // Elements are appended after the root's existing children, and the returned bytes
                // carry no byte order mark.
                doc.Root?.Add(element);
            }

            return Encoding.UTF8.GetBytes(doc.ToString());
        }

        public XElement CreateElement(string elementName, object elementData = null, Dictionary<string, string> elementParams = null)
        {
            var element = new XElement(elementName);
            if (elementData != null)
            {
                element.SetValue(elementData);
            }

            if (elementParams != null)
                foreach (var param in elementParams)
                {
                    element.SetAttributeValue(param.Key, param.Value);
                }

            return element;
        }

        private string ReplacePlaceholders(string dText, IList<NotificationPlaceholderItemDto> enePlaceholders)
        {
            var sb = new StringBuilder(dText);
            foreach (var ph in enePlaceholders)
            {
                // Replacements run in list order and are case-sensitive, so a later placeholder
                // also matches text produced by an earlier one.
                sb = sb.Replace(ph.PlaceHolder, ph.XPath);
            }

            return sb.ToString();
        }

        /// <summary>
        /// An OutputData key equal to a placeholder's Property receives the placeholder token.
        /// Otherwise the token is written into the DTO along the dotted property path, and any
        /// exception from that, such as a null step or a type mismatch, is ignored.
        /// </summary>
        public void PreparePlaceholders(object dto, Dictionary<string, object> outputdata, IList<NotificationPlaceholderItemDto> placeholders)
        {
            foreach (var item in placeholders)
            {
                if (outputdata != null && outputdata.ContainsKey(item.Property))
                {
                    outputdata[item.Property] = item.PlaceHolder;
                }
                else
                {
                    try
                    {
                        SetProperty(dto, item.Property, item.PlaceHolder);
                    }
                    catch
                    {
                    }
                }
            }
        }

        private XElement GetPart(string path, string doc)
        {
            var parent = GetXDoc(doc).Root.Element(path);
            XElement content = null;
            // Prefers the html child of the named element and falls back to the element itself.
            // The result is null when the root has no such element.
            if (parent != null) content = parent.Element("html");
            return content ?? parent;
        }

        private XDocument GetXDoc(string doc)
        {
            // Copying the cached document keeps callers that edit the result, such as
            // AssembleTemplate and AddElementToXml, from changing the cached instance.
            return new XDocument(GetCached(doc));
        }

        private XDocument GetCached(string doc)
        {
            var cache = _docCache;
            // Cache entries are keyed by the text's hash code.
            var key = doc.GetHashCode().ToString();
            if (cache.Contains(key))
            {
                return (XDocument)cache.Get(key);
            }
            var item = XDocument.Parse(doc);
            cache.Add(key, item, DateTimeOffset.Now.AddMinutes(2));
            return item;
        }

        /// <summary>
        /// Walks the dotted path one property at a time, so "Customer.Name" reads Customer and then
        /// sets its Name. An unknown property at any step stops silently.
        /// </summary>
        public void SetProperty(object target, string property, object setTo)
        {
            var properties = property.Split('.');
            var prop = target.GetType().GetProperty(properties[0]);

            if (prop == null)
                return;
            if (properties.Length == 1)
                prop.SetValue(target, setTo, null);
            else
            {
                var pval = prop.GetValue(target);
                SetProperty(pval, string.Join(".", properties.Skip(1)), setTo);
            }
        }

        private string BytesToStringWithoutBom(byte[] bytes)
        {
            // Decodes all bytes unless the first three match the UTF-8 preamble EF BB BF, in which
            // case those three are skipped.
            return Encoding.UTF8.GetString(_utf8preamble.Where((p, i) => p != bytes[i]).Any()
                ? bytes
                : bytes.Skip(_utf8preamble.Length).ToArray());
        }
    }
}
