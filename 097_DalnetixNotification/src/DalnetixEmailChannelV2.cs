/*
 * Email channel that takes the message body from the rendered XML. It reads email/emailBody and
 * returns its text when the first child is CDATA, otherwise the serialized html child, and null
 * when emailBody is missing.
 */
using Welvolor.Notification;
using System.Xml.Linq;

namespace Dalnetix.Notification
{
    public class DalnetixEmailChannelV2 : EmailChannel
    {
        protected override string GetEmailBody(XDocument xdoc)
        {
            string result = null;

            XElement bodyElement = xdoc.Element("email").Element("emailBody");

            if (bodyElement != null)
            {
                XCData cdata = bodyElement.FirstNode as XCData;

                if (cdata != null)
                {
                    result = cdata.Value;
                }
                else
                {
                    result = bodyElement.Element("html").ToString(SaveOptions.None);
                }                    
            }           

            return result;
        }
    }
}
