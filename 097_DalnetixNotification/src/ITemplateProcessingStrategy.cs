/*
 * Strategy contract for notification templates. It prepares placeholder values into an output
 * dictionary, parses document data into a processing context, assembles template text for an
 * event, and builds XML elements that it appends to document data as bytes.
 */
using Dalnetix.Common.Service.Contract.Notification;
using System.Collections.Generic;
using System.Xml.Linq;
using Welvolor.Notification;

namespace Dalnetix.Notification
{
    public interface ITemplateProcessingStrategy
    {
        void PreparePlaceholders(object dto, Dictionary<string, object> outputdata, IList<NotificationPlaceholderItemDto> placeholders);

        void Parse(object docData, INotificationEvent ne, ITemplateProcessingDataContext edata);

        string AssembleTemplate(INotificationEvent ne, NotificationTemplateDto dto);

        byte[] AddElementToXml(XElement[] elements, object docData);

        XElement CreateElement(string elementName, object elementData = null, Dictionary<string, string> elementParams = null);
    }
}
