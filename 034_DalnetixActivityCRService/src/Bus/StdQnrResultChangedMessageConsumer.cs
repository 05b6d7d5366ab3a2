/*
 * Sends a configured email notification for each questionnaire result and activity pair carried by
 * a result-changed message. Consume checks the topic and passes the pair list to Notify. Notify
 * maps the questionnaire key to an event name through planner settings, builds a data context from
 * the result, activity and owner, then calls prepareRecipients before prepareData, so the
 * intended-recipient entries are in OutputData before SQL placeholder values are merged in.
 * Recipients come from explicit address strings, user groups, the owner and the owner's manager,
 * and staging or development settings replace them. Each pair runs inside a user scope of the
 * activity owner, created through a static factory that is reassigned on every iteration.
 */
using PRIVONOR.Core.Messaging;
using Welvolor.Notification;
using Welvolor.Templates;
using Dalnetix.ActivityCR.Service.Bus;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Bus;
using Dalnetix.ActivityCR.Service.Settings;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto;
using Dalnetix.Common.Service.Settings;
using Dalnetix.Notification;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Templates;
using Dalnetix.Validation.Service.Contract;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using PRIVONOR.Configuration;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.ActivityCR.Service.Bus
{

    public class StdQnrResultChangedMessageConsumer : IMessageConsumer
    {
        static readonly ILogger Log = Serilog.Log.ForContext<StdQnrResultChangedMessageConsumer>();
        public IMessageBus Bus { get; set; }
        /// <summary>
        /// Fixed topic name; Consume(BasicMessage) compares it to the incoming topic ignoring case,
        /// so "StdQnrResult.Changed" is accepted too.
        /// </summary>
        public string Topic { get => "stdqnrresult.changed"; }
        public ICacheService CacheService { get; set; }
        public IManageActivityService ManageActivityService { get; set; }
        /// <summary>
        /// Its NotifEventsForQuestionaireKeys map decides which questionnaire keys produce a
        /// notification and which event name each key uses.
        /// </summary>
        public PlannerSettingsProvider PlannerSettingsProvider { get; set; }
        public INotification Notification { get; set; }
        public IUserScopeFactory UserScopeFactory { get; set; }
        public ISecurityService SecurityService { get; set; }
        /// <summary>
        /// Supplies the SQL queries, under the "PlannerActivity" entry, whose rows become template
        /// placeholder values.
        /// </summary>
        public PrintTemplateSettingsProvider PrintTemplateSettingsProvider { get; set; }
        public ISQLRunnerDao SqlRunnerDao { get; set; }
        public ITemplateManager TemplateManager { get; set; }
        /// <summary>
        /// Maps a user's person to a manager person, used by the owner-manager recipient options.
        /// </summary>
        public IRepManagerRelationDao RepManagerRelationDao { get; set; }
        public INotificationLanguageResolver NotificationLanguageResolver { get; set; }

        /// <summary>
        /// Entry point from the bus: a message on any other topic throws ArgumentException instead
        /// of being ignored.
        /// </summary>
        public object Consume(BasicMessage msg)
        {
            if (Topic.Equals(msg.Topic, StringComparison.InvariantCultureIgnoreCase))
            {
                return this.Consume(msg as StdQnrResultChangedMessage);
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Logs every result and activity id pair, then runs the notification pass; the return
        /// value is true even when no email was sent for any pair.
        /// </summary>
        public object Consume(StdQnrResultChangedMessage msg)
        {
            Log.Information("StdQnrResultChangedMessage recieved: {parameters}, createdate='{createdate}'",
                    string.Join(",", msg.ResultWithActivityIds.Select(x => $@"ResultId:'{x.ResultId}' ActivityId:'{x.ActivityId}'")), msg.DateCreated);
            Notify(msg.ResultWithActivityIds);
            return true;
        }

        private void Notify(List<ResultWithActivityId> resultWithActivityIds)
        {
            // Keys are questionnaire keys and values are notification event names; an empty map
            // switches the whole feature off before any lookup is done.
            var questionaireKeyToNotificationEventDictionary = PlannerSettingsProvider.Settings.NotifEventsForQuestionaireKeys;
            if (questionaireKeyToNotificationEventDictionary.Count == 0)
            {
                Log.Information("Notifications after call report completion not configured in MOBILE_PLANNER_SETTINGS");
                return;
            }
            foreach (var item in resultWithActivityIds)
            {
                // One lookup returns both the questionnaire result and its activity; a missing
                // result only skips this pair, and the remaining pairs are still processed.
                var (questionaireDto, activityDto) = ManageActivityService.GetResultWithActivityDetailSimple(item.ActivityId, item.ResultId);
                if (questionaireDto == null)
                {
                    Log.Error("Questionaire result or activity not found");
                    continue;
                }
                var ownerUser = SecurityService.GetUser(activityDto.OwnerId);
                // The static factory is shared by all code that creates user scopes, so the
                // assignment must happen before CreateScope below.
                BaseUserScopeFactory.Factory = UserScopeFactory;
                // notifikace se odesilaji na konec transakce po uspesnem comitnuti, tzn je potreba switchnout do user scope
                using (BaseUserScopeFactory.Factory.CreateScope(ownerUser))
                {
                    var questionaireKey = questionaireDto.Key;
                    string eventName;
                    // A missing key leaves eventName null, which is what the following check
                    // relies on; a configured key with no event simply skips this pair.
                    questionaireKeyToNotificationEventDictionary.TryGetValue(questionaireKey, out eventName);
                    if (eventName == null)
                    {
                        Log.Information("Notification not configured for questionaire key: {questionaireKey}", questionaireKey);
                        continue;
                    }
                    Log.Information($"Event name for questionaire '{questionaireKey}' is '{eventName}'");

                    var dalnetixNotificationDataContext = new StdQnrResultChangedDataWrapper();
                    dalnetixNotificationDataContext.StdQnrResultChangedData = new StdQnrResultChangedDataDto()
                    {
                        Result = questionaireDto,
                        Owner = ownerUser,
                        Activity = activityDto,
                        QuestionsAnswers = questionaireDto.Questions.ToDictionary(q => q.Text, q => QnrHelper.GetProfileValue(q)),
                    };


                    var nevent = Notification.GetEvent(eventName) as DalnetixEmailNotificationEvent;
                    // Recipients must be resolved first: prepareRecipients writes the IntendedTo,
                    // IntendedCc and IntendedBcc entries that prepareData may then overwrite with
                    // same-named placeholder values.
                    prepareRecipients(nevent, ownerUser, dalnetixNotificationDataContext, item);
                    prepareData(nevent, ownerUser, dalnetixNotificationDataContext, item);

                    // After the staging or development override the lists hold only the test
                    // address, so a missing TestSendTo or DevelopmentSendTo also ends up here and
                    // suppresses the email.
                    if (nevent.To.Count == 0 && nevent.Cc.Count == 0 && nevent.Bcc.Count == 0)
                    {
                        Log.Information("No email recipients resolved for email notification {NeventId}, no email sent", nevent.Id);
                        continue;
                    }
                    Log.Information("Sending emails To:'{Join}' CC:'{S}' BCC:'{Join1}'", string.Join(';', nevent.To.Select(ea=> ea.Address)), string.Join(';', nevent.Cc.Select(ea=> ea.Address)), string.Join(';', nevent.Bcc.Select(ea => ea.Address)));
                    Notification.Notify(nevent, dalnetixNotificationDataContext);
                }
            }
        }

        /// <summary>
        /// Adds recipients to the event's existing To, Cc and Bcc lists, creating a list when it is
        /// null; for each list the order is explicit addresses, group members, owner, then owner's
        /// manager. Nothing is deduplicated, so an owner who is also a group member appears twice.
        /// </summary>
        private void prepareRecipients(DalnetixEmailNotificationEvent nevent, UserDto userDto, StdQnrResultChangedDataWrapper dalnetixNotificationDataContext, ResultWithActivityId resultWithActivityId)
        {
            if (nevent.To == null)
            {
                nevent.To = new List<EmailAddress>();
            }
            //EXPLICIT
            if (nevent.ExplicitTo != null)
            {
                var emailAdressCollection = CreateEmailAdressFromText(nevent.ExplicitTo);
                emailAdressCollection?.ForEach(x =>
                {
                    nevent.To.Add(x);
                });
            }
            //USERS IN GROUPS
            if (nevent.SendToUserGroup != null)
            {
                List<string> emailsFromUserGroup = new List<string>();
                // A value that parses as a Guid is looked up by group id; any other string goes to
                // the string overload of GetUsersInGroup.
                if (Guid.TryParse(nevent.SendToUserGroup, out var sendToUserGroupGuid))
                {
                    emailsFromUserGroup = SecurityService.GetUsersInGroup(sendToUserGroupGuid).Select(u => u.Email).ToList();
                }
                else
                {
                    emailsFromUserGroup = SecurityService.GetUsersInGroup(nevent.SendToUserGroup).Select(u => u.Email).ToList();
                }

                // Users without an email yield null here, which CreateEmailAdressFromText turns
                // into an empty list, so they add nothing.
                emailsFromUserGroup.ForEach(m =>
                {
                    var emailAdressCollection = CreateEmailAdressFromText(m);
                    emailAdressCollection?.ForEach(x =>
                    {
                        nevent.To.Add(x);
                    });
                });
            }
            if (nevent.SendToOwner)
            {
                var ownerEmail = userDto.Email;
                var emailAdressCollection = CreateEmailAdressFromText(ownerEmail);
                emailAdressCollection.ForEach(x =>
                {
                    nevent.To.Add(x);
                });
            }
            //MANAGER
            if (nevent.SendToOwnerManager)
            {
                // Null when the owner, the manager relation or the manager's user cannot be found;
                // that null then yields no address.
                var ownerUserManager = GetOwnerManagerEmail(userDto.Id);
                var emailAdressCollection = CreateEmailAdressFromText(ownerUserManager);
                emailAdressCollection.ForEach(x =>
                {
                    nevent.To.Add(x);
                });
            }


            // The Cc block repeats the To sources with the CC-specific settings: explicit
            // addresses, group, owner and manager.
            if (nevent.Cc == null)
            {
                nevent.Cc = new List<EmailAddress>();
            }
            if (nevent.ExplicitCC != null)
            {
                var emailAdressCollection = CreateEmailAdressFromText(nevent.ExplicitCC);
                emailAdressCollection?.ForEach(x =>
                {
                    nevent.Cc.Add(x);
                });
            }

            if (nevent.CCUserGroup != null)
            {
                List<string> emailsFromUserGroup = new List<string>();
                if (Guid.TryParse(nevent.CCUserGroup, out var ccUserGroupGuid))
                {
                    emailsFromUserGroup = SecurityService.GetUsersInGroup(ccUserGroupGuid).Select(u => u.Email).ToList();
                }
                else
                {
                    emailsFromUserGroup = SecurityService.GetUsersInGroup(nevent.CCUserGroup).Select(u => u.Email).ToList();
                }

                emailsFromUserGroup.ForEach(m =>
                {
                    var emailAdressCollection = CreateEmailAdressFromText(m);
                    emailAdressCollection?.ForEach(x =>
                    {
                        nevent.Cc.Add(x);
                    });
                });
            }

            if (nevent.CCOwner)
            {
                var ownerEmail = userDto.Email;
                var emailAdressCollection = CreateEmailAdressFromText(ownerEmail);
                emailAdressCollection?.ForEach(x =>
                {
                    nevent.Cc.Add(x);
                });
            }

            if (nevent.CCOwnerManager)
            {
                var ownerUserManager = GetOwnerManagerEmail(userDto.Id);
                var emailAdressCollection = CreateEmailAdressFromText(ownerUserManager);
                emailAdressCollection?.ForEach(x =>
                {
                    nevent.Cc.Add(x);
                });
            }

            // The Bcc block follows the same pattern with the Bcc-specific settings.
            if (nevent.Bcc == null)
            {
                nevent.Bcc = new List<EmailAddress>();
            }
            if (nevent.ExplicitBcc != null)
            {
                var emailAdressCollection = CreateEmailAdressFromText(nevent.ExplicitBcc);
                emailAdressCollection?.ForEach(x =>
                {
                    nevent.Bcc.Add(x);
                });
            }

            if (nevent.BccUserGroup != null)
            {
                List<string> emailsFromUserGroup = new List<string>();
                if (Guid.TryParse(nevent.BccUserGroup, out var bccUserGroupGuid))
                {
                    emailsFromUserGroup = SecurityService.GetUsersInGroup(bccUserGroupGuid).Select(u => u.Email).ToList();
                }
                else
                {
                    emailsFromUserGroup = SecurityService.GetUsersInGroup(nevent.BccUserGroup).Select(u => u.Email).ToList();
                }

                emailsFromUserGroup.ForEach(m =>
                {
                    var emailAdressCollection = CreateEmailAdressFromText(m);
                    emailAdressCollection?.ForEach(x =>
                    {
                        nevent.Bcc.Add(x);
                    });
                });
            }
            if (nevent.BccOwner)
            {
                var ownerEmail = userDto.Email;
                var emailAdressCollection = CreateEmailAdressFromText(ownerEmail);
                emailAdressCollection?.ForEach(x =>
                {
                    nevent.Bcc.Add(x);
                });
            }

            if (nevent.BccOwnerManager)
            {
                var ownerUserManager = GetOwnerManagerEmail(userDto.Id);
                var emailAdressCollection = CreateEmailAdressFromText(ownerUserManager);
                emailAdressCollection?.ForEach(x =>
                {
                    nevent.Bcc.Add(x);
                });
            }

            //OutputData
            dalnetixNotificationDataContext.OutputData["IntendedTo"] = string.Join(';', nevent.To.Where(x => !String.IsNullOrEmpty(x.Address)).Select(x => x.Address));
            // These entries are captured before the environment overrides below, so OutputData
            // keeps the recipients resolved from configuration even when the actual lists are
            // replaced; empty addresses are dropped from the joined text.
            dalnetixNotificationDataContext.OutputData["IntendedCc"] = string.Join(';', nevent.Cc.Where(x => !String.IsNullOrEmpty(x.Address)).Select(x => x.Address));
            dalnetixNotificationDataContext.OutputData["IntendedBcc"] = string.Join(';', nevent.Bcc.Where(x => !String.IsNullOrEmpty(x.Address)).Select(x => x.Address));

            // Staging discards every resolved recipient and sends only to TestSendTo; if
            // TestSendTo is null all three lists stay empty.
            if (AppConfiguration.IsStaging)
            {
                nevent.Cc = new List<EmailAddress>();
                nevent.Bcc = new List<EmailAddress>();
                nevent.To = new List<EmailAddress>();
                var emailAdressCollection = CreateEmailAdressFromText(nevent.TestSendTo);
                emailAdressCollection?.ForEach(x =>
                {
                    nevent.To.Add(x);
                });
            }

            // Development override — takes absolute precedence over Staging.
            if (AppConfiguration.IsDevelopment)
            {
                nevent.Cc = new List<EmailAddress>();
                nevent.Bcc = new List<EmailAddress>();
                nevent.To = new List<EmailAddress>();
                var emailAdressCollection = CreateEmailAdressFromText(nevent.DevelopmentSendTo);
                emailAdressCollection?.ForEach(x =>
                {
                    nevent.To.Add(x);
                });
            }
        }

        /// <summary>
        /// Exposes the result data as the context DTO, merges placeholder values from SQL into
        /// OutputData and sets the processing info used for rendering.
        /// </summary>
        private void prepareData(DalnetixEmailNotificationEvent nevent, UserDto userDto, StdQnrResultChangedDataWrapper dalnetixNotificationDataContext, ResultWithActivityId resultWithActivityId)
        {
            // prepare DTO
            dalnetixNotificationDataContext.Dto = dalnetixNotificationDataContext.StdQnrResultChangedData;
            var templateEmail = TemplateManager.GetTemplate(nevent.Template);
            // With no template found, null is passed and only queries not tied to a template can
            // match.
            var placeholderValuesFromDb = GetPlaceholderValuesByPrintTemplateSQLQuery(resultWithActivityId.ActivityId, templateEmail != null ? new Guid(templateEmail.Id) : null);
            foreach (var pholder in placeholderValuesFromDb)
            {
                // The indexer overwrites existing keys, so a placeholder named like an Intended
                // entry replaces the recipient text written earlier.
                dalnetixNotificationDataContext.OutputData[pholder.Key] = pholder.Value;
            }
            foreach (var pair in dalnetixNotificationDataContext.OutputData)
            {
                dalnetixNotificationDataContext.OutputData[pair.Key] = pair.Value;
            }

            // A new processing info replaces any earlier one, so EnvironmentName is always the
            // only XSLT parameter added here before the language is applied.
            dalnetixNotificationDataContext.ProcessingInfo = new DalnetixProcessingInfo();
            dalnetixNotificationDataContext.ProcessingInfo.XSLTParameters = new Dictionary<string, object>();
            dalnetixNotificationDataContext.ProcessingInfo.XSLTParameters.Add("EnvironmentName", AppConfiguration.EnvironmentName);

            // set ProcessingInfo.Language from recipient's UserPreference
            dalnetixNotificationDataContext.ProcessingInfo.ApplyRecipientLanguage(NotificationLanguageResolver, userDto.Id);
        }

        private List<EmailAddress> CreateEmailAdressFromText(string email)
        {
            if (email == null)
            {
                return new List<EmailAddress>();
            }
            string[] adresData = email.Split(';', StringSplitOptions.RemoveEmptyEntries);
            var emailAdressCollection = new List<EmailAddress>();
            foreach (string item in adresData)
            {
                emailAdressCollection.Add(EmailAddress.Create(item));
            }
            return emailAdressCollection;
        }

        /// <summary>
        /// Return valid email of the manager manager of the stuff person will be sent.
        /// </summary>
        /// <param name="userId">userId of the employee who's manager is currently inquired.</param>
        private string GetOwnerManagerEmail(Guid userId)
        {
            // The owner is fetched again by id rather than reusing the UserDto, because its
            // PersonId is needed for the manager relation.
            var user = SecurityService.GetUser(userId);
            if (user != null)
            {
                var ownerOwnerManagerId = RepManagerRelationDao.FindManager(user.PersonId);
                if (ownerOwnerManagerId.HasValue)
                {
                    return SecurityService.GetUserByPersonId(ownerOwnerManagerId.Value)?.Email;
                }
            }

            return null;
        }
        
        /// <summary>
        /// generate placeholders from Sql Query to template assignment
        /// </summary>
        /// <param name="activityId"></param>
        private Dictionary<string, string> GetPlaceholderValuesByPrintTemplateSQLQuery(Guid activityId, Guid? emailTemplateId)
        {
            // Collects placeholder values from every matching query for the activity; the first
            // query to produce a placeholder wins.
            Dictionary<string, string> placeHolderValues = new Dictionary<string, string>();
            var printTemplateSettings = PrintTemplateSettingsProvider.Settings;
            List<PrintTemplateSettingDto.DatabaseQuery> dbQueries = new();
            // Without a "PlannerActivity" entry the query list stays empty and an empty dictionary
            // is returned.
            if (printTemplateSettings.TemplatesToQueryAssignment.ContainsKey("PlannerActivity"))
            {
                // Only email assignments returning placeholder values match, either bound to this
                // template or bound to no template. Ordering by TemplateId == null puts false
                // before true, so template-specific queries run first.
                dbQueries = printTemplateSettings.TemplatesToQueryAssignment["PlannerActivity"].Where(i =>
                                        i.TemplateAssignmentKind == PrintTemplateSettingDto.TemplateAssignmentKind.Email &&
                                            (i.TemplateId == null || (emailTemplateId != null && i.TemplateId == emailTemplateId)) &&
                                            i.DatabaseQuery.DatabaseQueryReturnValue == PrintTemplateSettingDto.DatabaseQueryReturnValue.PlaceholderValues
                                   ).OrderBy(i => i.TemplateId == null).Select(i => i.DatabaseQuery).ToList();
            }

            if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
                Log.Debug("GetPlaceholderValuesByPrintTemplateSQLQuery ActivityId:'{ActvivityId}' EmmailTemplateId:'{EmailTemplateId}' PlaceholderCount:'{PlaceholdersCount}'", activityId, emailTemplateId, dbQueries != null ? dbQueries.Count.ToString() : "");
            // Every query gets the same single parameter, the activity id typed as Guid, so the
            // SQL must refer to @activityId.
            var queryParameters = new Dictionary<string, Tuple<Type, object>>()
            {
                {"@activityId",new Tuple<Type,object>(typeof(Guid), activityId)},
            };
            foreach (var dbQry in dbQueries)
            {
                if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
                    Log.Debug("Executing sql: '{Sql}' with parameters '{parameters}", dbQry.Sql, queryParameters.Select(x => $"{x.Key}:{x.Value.Item2.ToString()}"));
                var resultt = SqlRunnerDao.ToList<PlaceholderValueWithReplace>(dbQry.Sql, queryParameters);
                var result = resultt.ToList<PlaceholderValueWithReplace>();
                if (Log.IsEnabled(Serilog.Events.LogEventLevel.Debug))
                    Log.Debug("SQLRunnerDao result list: {Count} items", result?.Count ?? -1);
                foreach (var plchVal in result)
                {
                    // Later duplicates are ignored: if the template query returns Name="A" and a
                    // generic query returns Name="B", the value kept is "A".
                    if (!placeHolderValues.ContainsKey(plchVal.Placeholder))
                    {
                        var formattedValue = plchVal.FormatedValue();
                        placeHolderValues.Add(plchVal.Placeholder, formattedValue);
                        Log.Debug("Placeholder: '{Placeholder}' Value:'{Value}'", plchVal.Placeholder, formattedValue);
                    }
                }
            }

            return placeHolderValues;
        }
    }
}
