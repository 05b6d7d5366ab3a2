/*
 * Reads e-mail settings as read-only properties: a send flag, sender and reply-to strings, a
 * template-name text, recipient lists and a list of string pairs. Every list is built with ToList
 * on each read, so changing a returned list has no effect on the stored setting.
 */
using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    /// <summary>
    /// E-mail routing settings under SYTEVIA_SETTING; the Test lists are kept apart from the live
    /// SendTo and Bcc lists.
    /// </summary>
    public class SyteviaModuleSetting : ModuleSettingVO
    {
        public override string SettingsKey
        {
            get { return "SYTEVIA_SETTING"; }
        }

        public bool SendEmailToClient
        {
            get { return GetBoolValue("send-email-to-client"); }
        }
        public List<string> SendTo
        {
            get { return GetKeyListValue("send-to").ToList(); }
        }
        public List<string> Bcc
        {
            get { return GetKeyListValue("bcc").ToList(); }
        }
        public string EmailTemplateStartsWith
        {
            get { return GetValue("email-template-starts-with"); }
        }
        public string EmailFrom
        {
            get { return GetValue("email-from"); }
        }
        public string EmailReplyTo
        {
            get { return GetValue("email-replyto"); }
        }

        /// <summary>
        /// Each pair stored under this key becomes one entry, in the order the base class yields
        /// them. Duplicate keys are not merged, since the result is a List rather than a
        /// dictionary.
        /// </summary>
        public List<KeyValuePair<string, string>> SYTEVIA_CALC_fiels_copied_from_parent
        {
            get { return GetKeyValuePairValue("SYTEVIA_CALC_fields-copied-from-parent").ToList(); }
        }

        public List<string> TestSendTo
        {
            get { return GetKeyListValue("test-send-to").ToList(); }
        }
        public List<string> TestBcc
        {
            get { return GetKeyListValue("test-bcc").ToList(); }
        }

    }
}
