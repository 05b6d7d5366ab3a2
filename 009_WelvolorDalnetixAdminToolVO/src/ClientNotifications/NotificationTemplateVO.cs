using System;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.ClientNotifications
{
    /// <summary>
    /// Notification template for client
    /// </summary>
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    [RequestNamePropertyAttribute("Subject")]
    [EntityLocalizableKeyAttribute("Notification Template")]
    public class NotificationTemplateVO : BEVO
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public NotificationTemplateVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public NotificationTemplateVO(Guid pId)
        {
            Id = pId;
        }


        /// <summary>
        /// Type of the notification
        /// </summary>
        [SynchronizationAttribute]
        public Guid? TypeId { get; set; }

        /// <summary>
        /// Text of the template. Subject and body combined to one string for backward compatibility with older AdminTool where template did not contain subject. First line contains subject, the rest contains body. If there is no new line, there is no subject.
        /// </summary>
        [SynchronizationAttribute]
        public string Text
        {
            // Reading always puts a newline between the parts, even when Subject is null or empty.
            // So an empty template reads back as just the newline.
            get { return Subject + Environment.NewLine + Body; }
            set
            {
                // Null is treated as empty text, so Body becomes an empty string rather than null.
                if (value == null) { value = string.Empty; }
                // The split is on the first LF only. For example, "Hi\r\nLine1\nLine2" gives
                // Subject "Hi" and Body "Line1\nLine2".
                int i = value.IndexOf("\n", StringComparison.Ordinal);
                if (i == -1)
                {
                    // With no newline, there is no subject, so Subject is cleared.
                    Subject = null;
                    Body = value;
                }
                else
                {
                    // TrimEnd removes the CR of a Windows line ending, so CRLF and LF text give
                    // the same subject.
                    Subject = value.Substring(0, i).TrimEnd('\r');
                    Body = value.Substring(i + 1);
                }
            }
        }

        /// <summary>
        /// Subject of email
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Body of email
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Unique translation key for this object
        /// </summary>
        [SynchronizationAttribute]
        public string Key { get; set; }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <param name="pCloneId">True for cloning Id also</param>
        /// <returns></returns>
        public override AtVO Clone(bool pCloneId)
        {
            NotificationTemplateVO clone = new NotificationTemplateVO();
            if (pCloneId)
            {
                clone.Id = Id;
            }
            // Subject and Body are copied directly, which avoids the lossy round trip through
            // Text.
            clone.Subject = Subject;
            clone.Body = Body;
            clone.Key = Key;
            clone.TypeId = TypeId;
            return clone;
        }
    }
}
