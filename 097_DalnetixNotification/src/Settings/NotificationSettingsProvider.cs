/*
 * Builds the list of notification events from the XML stored in the module setting, then fills in
 * defaults. LoadSettings fetches the setting by key. ParseSettings wraps it, reads each event
 * element under the root's events child, and dispatches on its type attribute to the email, SMS or
 * push parser. It then appends every default event whose id the XML did not already define. The
 * email parser turns many optional child elements into recipient, copy and attachment options, and
 * editable email events also get their placeholder list parsed.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using Welvolor.Notification;
using Dalnetix.Common.Service.Contract.Notification;
using Dalnetix.Common.Domain;
using Dalnetix.Notification.Domain;
using Dalnetix.Templates;
using Dalnetix.Common.Business.Settings;

namespace Dalnetix.Notification.Settings
{
    /// <summary>
    /// Loads all notification setings from the xml setting file
    /// </summary>
    public class NotificationSettingsProvider : BaseSettingsProvider<IList<INotificationEvent>>
    {
        public override ModuleSetting LoadSettings()
        {
            // Looks up the stored setting by this provider's SettingsKey through the base class's
            // setting DAO.
            return base.ModuleSettingDao.GetSettingByKey(SettingsKey);
        }

        public override IList<INotificationEvent> ParseSettings(ModuleSetting ms)
        {
            var result = new List<INotificationEvent>();

            // Wrapping the setting in NotificationModuleSetting gives typed access to the same
            // Data document; events parsed from it come first in the result.
            var msd = new NotificationModuleSetting(ms);
            result.AddRange(ParseEvents(msd.Data, msd));

            foreach (var ds in base.DefaultSettings)
            {
                // Defaults only fill gaps: a default is added when no parsed event has the same
                // id, compared case-insensitively. For example, with a parsed id OrderCreated and
                // defaults ordercreated and Reminder, only Reminder is appended.
                if (!result.Any(x => string.Equals(x.Id, ds.Id, StringComparison.InvariantCultureIgnoreCase)))
                    result.Add(ds);
            }

            return result;
        }

        private IList<INotificationEvent> ParseEvents(
            XDocument ms,
            ModuleSetting mso)
        {
            // Events are expected as event children of an events element directly under the
            // document root. When that element is missing the result is an empty list rather than
            // null, while a document without a root element throws here.
            XElement events = ms.Root.Element("events");
            if (events != null)
            {
                // Events are parsed in document order, so one malformed event, such as a missing
                // required element or an unknown type, aborts the whole parse.
                return events.Elements("event").ToList().Select((x, y) =>
                {
                    return ParseEvent(x, mso);
                }).ToList();
            }

            return new List<INotificationEvent>();
        }


        private INotificationEvent ParseEvent(
            XElement el,
            ModuleSetting mso)
        {
            // A missing type attribute means email. The comparisons below ignore case, so
            // type="Push" selects the push parser.
            string type = (el.Attribute("type") != null) ? el.Attribute("type").Value : "email";

            if ("email".Equals(type, StringComparison.InvariantCultureIgnoreCase))
                return ParseEmailEvent(el, mso);

            if ("sms".Equals(type, StringComparison.InvariantCultureIgnoreCase))
                return ParseSmsEvent(el, mso);

            if ("push".Equals(type, StringComparison.InvariantCultureIgnoreCase))
                return ParsePushEvent(el, mso);

            // Any other type value, including an empty one, stops the parse with this exception.
            throw new ApplicationException("Unknown event type.");
        }

        private INotificationEvent ParseEmailEvent(
            XElement el,
            ModuleSetting mso)
        {
            // id, template, data-adapter, channel and subject are required, because reading Value
            // on a missing element throws NullReferenceException. The remaining elements are
            // optional and take the defaults set below.
            string id = el.Element("id").Value;
            string template = el.Element("template").Value;
            string dataAdapterClass = el.Element("data-adapter").Value;
			string strategyClassName = el.Element("template-strategy")?.Value;
			string channelClass = el.Element("channel").Value;
            // from is optional and stays null when absent, while from-name and activity-type fall
            // back to empty strings.
            string from = el.Element("from")?.Value;
            string subject = el.Element("subject").Value;
            string fromName = (el.Element("from-name") != null) ? el.Element("from-name").Value : string.Empty;
            string activityType = (el.Element("activity-type") != null) ? el.Element("activity-type").Value : string.Empty;
            List<string> replyTo = new List<string>();

            // Reply-to has three states: null when replyto is absent, an empty list when it has no
            // value children, and otherwise one entry per value in document order.
            XElement replyToElem = el.Element("replyto");
            if (replyToElem != null)
            {
                foreach (XElement replyToValueElem in replyToElem.Elements("value"))
                {
                    replyTo.Add(replyToValueElem.Value);
                }
            }
            else
            {
                replyTo = null;
            }
            XElement isEditableElem = el.Element("iseditable");
            // Editable defaults to false. TryParse also yields false for an unparsable value, so
            // only true, in any letter case, enables editing.
            bool iseditable = false;
            if (isEditableElem != null)
            {
                bool.TryParse(isEditableElem.Value, out iseditable);
            }

            XElement supportBccElem = el.Element("support-bcc");
            // support-bcc defaults to true when absent. A present element that fails TryParse,
            // such as "yes", sets it to false, because TryParse writes false on failure.
            bool supportBcc = true;
            if (supportBccElem != null)
            {
                bool.TryParse(supportBccElem.Value, out supportBcc);
            }
            
            IList<NotificationPlaceholderItemDto> supportedPlaceholders = null;

            // Placeholders are parsed only for editable events. Non-editable events carry a null
            // list, and editable ones get an empty list when no placeholders element exists.
            if (iseditable)
            {
                supportedPlaceholders = ParsePlaceholders(el, mso);
            }

            string testSendTo = null;
            // These five recipient overrides are found by local name with case ignored, so
            // TestSendTo, testsendto or a namespaced TestSendTo all match and the first match
            // wins. The elements further down use exact names instead.
            testSendTo = el.Elements().FirstOrDefault(e => String.Compare(e.Name.LocalName, "TestSendTo", true) == 0)?.Value;

            string devSendTo = null;
            devSendTo = el.Elements().FirstOrDefault(e => String.Compare(e.Name.LocalName, "DevelopmentSendTo", true) == 0)?.Value;

            string explicitTo = null;
            explicitTo = el.Elements().FirstOrDefault(e => String.Compare(e.Name.LocalName, "ExplicitTo", true) == 0)?.Value;

            string explicitBcc = null;
            explicitBcc = el.Elements().FirstOrDefault(e => String.Compare(e.Name.LocalName, "ExplicitBcc", true) == 0)?.Value;

            string explicitCC = null;
            explicitCC = el.Elements().FirstOrDefault(e => String.Compare(e.Name.LocalName, "ExplicitCC", true) == 0)?.Value;

            string sendToSupplierString = el.Element("SendToSupplier")?.Value;
            // All the boolean flags in this block follow one rule: absent or empty means false.
            // Otherwise bool.Parse accepts true or false in any letter case and throws
            // FormatException for anything else, such as 1 or yes.
            bool sendToSupplier = !string.IsNullOrEmpty(sendToSupplierString) && bool.Parse(sendToSupplierString);

            string sendToUserGroupString = el.Element("SendToUserGroup")?.Value;
            // Group names turn an empty element into null, so consumers see either a name or null,
            // never an empty string.
            string sendToUserGroup = string.IsNullOrEmpty(sendToUserGroupString) ? null : sendToUserGroupString;

            string ccUserGroupString = el.Element("CCUserGroup")?.Value;
            string ccUserGroup = string.IsNullOrEmpty(ccUserGroupString) ? null : ccUserGroupString;

            string attachAllAttachmentsString = el.Element("AttachAllAttachments")?.Value;
            bool attachAllAttachments = !string.IsNullOrEmpty(attachAllAttachmentsString) && bool.Parse(attachAllAttachmentsString);

            string sendToOwnerString = el.Element("SendToOwner")?.Value;
            bool sendToOwner = !string.IsNullOrEmpty(sendToOwnerString) && bool.Parse(sendToOwnerString);

            string sendToStateMachineUsersString = el.Element("SendToStateMachineUsers")?.Value;
            bool sendToStateMachineUsers = !string.IsNullOrEmpty(sendToStateMachineUsersString) && bool.Parse(sendToStateMachineUsersString);

            string ccOwnerString = el.Element("CCOwner")?.Value;
            bool ccOwner = !string.IsNullOrEmpty(ccOwnerString) && bool.Parse(ccOwnerString);

            string ccStateMachineUsersString = el.Element("CCStateMachineUsers")?.Value;
            bool ccStateMachineUsers = !string.IsNullOrEmpty(ccStateMachineUsersString) && bool.Parse(ccStateMachineUsersString);

            string ccSupplierString = el.Element("CCSupplier")?.Value;
            bool ccSupplier = !string.IsNullOrEmpty(ccSupplierString) && bool.Parse(ccSupplierString);

            string bccUserGroupString = el.Element("BccUserGroup")?.Value;
            string bccUserGroup = string.IsNullOrEmpty(bccUserGroupString) ? null : bccUserGroupString;

            string bccOwnerString = el.Element("BccOwner")?.Value;
            bool bccOwner = !string.IsNullOrEmpty(bccOwnerString) && bool.Parse(bccOwnerString);

            string bccStateMachineUsersString = el.Element("BccStateMachineUsers")?.Value;
            bool bccStateMachineUsers = !string.IsNullOrEmpty(bccStateMachineUsersString) && bool.Parse(bccStateMachineUsersString);

            string bccSupplierString = el.Element("BccSupplier")?.Value;
            bool bccSupplier = !string.IsNullOrEmpty(bccSupplierString) && bool.Parse(bccSupplierString);

            string sendToOwnerManagerString = el.Element("SendToOwnerManager")?.Value;
            bool sendToOwnerManager = !string.IsNullOrEmpty(sendToOwnerManagerString) && bool.Parse(sendToOwnerManagerString);

            string ccOwnerManagerString = el.Element("CCOwnerManager")?.Value;
            bool ccOwnerManager = !string.IsNullOrEmpty(ccOwnerManagerString) && bool.Parse(ccOwnerManagerString);

            string bccOwnerManagerString = el.Element("BccOwnerManager")?.Value;
            bool bccOwnerManager = !string.IsNullOrEmpty(bccOwnerManagerString) && bool.Parse(bccOwnerManagerString);

            string contractTemplatesString = el.Element("ContractTemplates")?.Value;
            // List options split on semicolons and drop empty entries without trimming, so "a;;b;"
            // gives a and b, and "a; b" gives a and " b" with a leading space. An absent or empty
            // element yields an empty list, never null.
            List<string> contractTemplates = string.IsNullOrEmpty(contractTemplatesString)
                                                ? new List<string>()
                                                : contractTemplatesString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            string sendToContractFieldsString = el.Element("SendToContractFields")?.Value;
            List<string> sendToContractFields = string.IsNullOrEmpty(sendToContractFieldsString)
                                                ? new List<string>()
                                                : sendToContractFieldsString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            string sendToPersonFromDatabaseString = el.Element("SendToPersonFromDatabase")?.Value;
            List<string> sendToPersonFromDatabase = string.IsNullOrEmpty(sendToPersonFromDatabaseString)
                                                ? new List<string>()
                                                : sendToPersonFromDatabaseString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                                                
            string sendToTargetsFromDatabaseString = el.Element("SendToTargetsFromDatabase")?.Value;
            List<string> sendToTargetsFromDatabase = string.IsNullOrEmpty(sendToTargetsFromDatabaseString)
                                                ? new List<string>()
                                                : sendToTargetsFromDatabaseString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            string notifyChildContractsString = el.Element("NotifyChildContracts")?.Value;
            bool notifyChildContracts = !string.IsNullOrEmpty(notifyChildContractsString) && bool.Parse(notifyChildContractsString);

            // Reply-to addresses are converted one by one through EmailAddress.Create, keeping the
            // null-versus-list distinction set up above.
            return new DalnetixEmailNotificationEvent()
            {
                Id = id,
                Template = template,
                DataAdapterClass = dataAdapterClass,
                ChannelClass = channelClass,
                From = EmailAddress.Create(fromName, from),
                ReplyTo = (replyTo != null ? replyTo.Select(x => EmailAddress.Create(x)).ToList() : null),
                Subject = subject,
                Placeholders = supportedPlaceholders,
				SupportsEdit = iseditable,
                SupportBcc = supportBcc,
                ActivityType = activityType,
                TestSendTo = testSendTo,
                DevelopmentSendTo = devSendTo,
                ExplicitTo = explicitTo,
                ExplicitBcc = explicitBcc,
                ExplicitCC = explicitCC,
                SendToSupplier = sendToSupplier,
                SendToUserGroup = sendToUserGroup,
                CCUserGroup = ccUserGroup,
                AttachAllAttachments = attachAllAttachments,
                SendToOwner = sendToOwner,
                SendToStateMachineUsers = sendToStateMachineUsers,
                CCOwner = ccOwner,
                CCStateMachineUsers = ccStateMachineUsers,
                CCSupplier = ccSupplier,
                BccUserGroup = bccUserGroup,
                BccOwner = bccOwner,
                BccStateMachineUsers = bccStateMachineUsers,
                BccSupplier = bccSupplier,
                SendToOwnerManager = sendToOwnerManager,
                CCOwnerManager = ccOwnerManager,
                BccOwnerManager = bccOwnerManager,
                ContractTemplates = contractTemplates,
                SendToContractFields = sendToContractFields,
                SendToPersonFromDatabase = sendToPersonFromDatabase,
                SendToTargetsFromDatabase = sendToTargetsFromDatabase,
                NotifyChildContracts = notifyChildContracts
            };
        }

        private INotificationEvent ParseSmsEvent(XElement el, ModuleSetting mso)
        {
            // SMS events need only id, template, data-adapter and channel, and all four are
            // required; a missing one throws NullReferenceException.
            string id = el.Element("id").Value;
            string template = el.Element("template").Value;
            string dataAdapterClass = el.Element("data-adapter").Value;
			string channelClass = el.Element("channel").Value;

            return new SmsEvent()
            {
                Id = id,
                Template = template,
                DataAdapterClass = dataAdapterClass,
                ChannelClass = channelClass
            };
        }

        private INotificationEvent ParsePushEvent(XElement el, ModuleSetting mso)
        {
            // Push entries are read exactly like SMS entries: the same four required elements and
            // the same SmsEvent result type. SmsEvent is also the only event type
            // PushMessageDataAdapter keeps in its Event setter.
            string id = el.Element("id").Value;
            string template = el.Element("template").Value;
            string dataAdapterClass = el.Element("data-adapter").Value;
			string channelClass = el.Element("channel").Value;

            return new SmsEvent()
            {
                Id = id,
                Template = template,
                DataAdapterClass = dataAdapterClass,
				ChannelClass = channelClass
            };
        }

        private IList<NotificationPlaceholderItemDto> ParsePlaceholders(
            XElement ms,
            ModuleSetting mso)
        {
            // Placeholders sit under a placeholders child of the event element itself; without it
            // the list is empty.
            XElement plcs = ms.Element("placeholders");
            if (plcs != null)
            {
                return plcs.Elements("placeholder").ToList().Select((x, y) =>
                {
                    return ParsePlaceholder(x, mso);
                }).ToList();
            }

            return new List<NotificationPlaceholderItemDto>();
        }

        private NotificationPlaceholderItemDto ParsePlaceholder(XElement el, ModuleSetting mso)
        {
            // All four children are required; name becomes PlaceHolder, desc becomes Description,
            // and property becomes Property.
            string name = el.Element("name").Value;
            string desc = el.Element("desc").Value;
            string xpath = el.Element("xpath").Value;
            string prop = el.Element("property").Value;

            return new NotificationPlaceholderItemDto()
            {
                PlaceHolder = name,
                Description = desc,
                XPath = xpath,
                Property = prop
            };
        }

    }
}
