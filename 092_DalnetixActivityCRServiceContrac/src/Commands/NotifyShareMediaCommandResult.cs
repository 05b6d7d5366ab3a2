using Dalnetix.ActivityCR.Service.Dto;
using Dalnetix.Common.Service.Contract.Notification;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract.Commands
{
    /// <summary>
    /// Outcome of a notify/share call: IsOk starts true, Result starts Unknown and Actions
    /// starts empty, while the other lists start null.
    /// </summary>
    public class NotifyShareMediaCommandResult
    {
        public List<string> Messages { get; set; }
        public IList<ClmEmailsDto> Emails { get; set; }
        public bool IsEditable { get; set; }
        public bool IsOk { get; set; } = true;
        public StateMachineActionResult Result { get; set; } = StateMachineActionResult.Unknown;
        public IList<UserAction> Actions { get; set; } = new List<UserAction>();
        public NotificationTemplateDto? Template { get; set; }
        public List<SelectListItemWithValidDto> Templates { get; set; }
    }
}
