/*
 * Data for a notification about a changed questionnaire result: the result, its activity, its
 * owner and a question-to-answer map. A send-email-action context wraps this data for the
 * notification pipeline.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Serilog;
using System.Collections.Generic;
using Welvolor.Notification.Dto;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Templates;
using System;
using System.Xml.XPath;
using Welvolor.Templates;
using IDataAdapter = Welvolor.Templates.IDataAdapter;
using Welvolor.Notification;
using IDataAdapterNotification = Welvolor.Notification.IDataAdapter;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Audit.Contract.Dto;
using Dalnetix.Common.Service.Contract;

namespace Dalnetix.Notification
{
    public class StdQnrResultChangedDataDto : ObjectWithIdDto
    {
        public QuestionaireDto Result { get; set; }
        public ActivityDto Activity { get; set; }
        public UserDto Owner { get; set; }
        public Dictionary<String, String> QuestionsAnswers { get; set; }
    }

    /// <summary>
    /// Factory lookups use the exact type name, so this wrapper needs its own mapping entries; the
    /// entries for its base context type do not match it.
    /// </summary>
    public class StdQnrResultChangedDataWrapper : DalnetixNotificationDataContextSendEmailAction
    {
        public StdQnrResultChangedDataDto StdQnrResultChangedData { get; set; }
    }
}
