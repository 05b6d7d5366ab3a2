/*
 * Carries the outcome of a state-machine step: a result code, messages, an optional data object
 * whose Id it exposes as its own, and lists of user actions and inputs. The exception constructor
 * builds a failed result whose only message is the exception's full text.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Core.Dto
{
    /// <summary>
    /// Each member has an explicit number, so its value does not change if members are reordered.
    /// </summary>
    public enum StateMachineActionResult
    {
        Unknown = 0,
        Valid = 1,
        Failed = 2,
        UserActionRequired = 3,
        UserAction = 4,
        OkWithWarnings = 5,
        Validating = 6,
        Processing = 7,
        Confirm = 8,
        ConfirmSelectPath = 9
    }

    public class ActionResultDto<T> : ObjectWithIdDto where T: ObjectWithIdDto
    {
        /// <summary>
        /// Leaves Messages, Actions and UserInputs null.
        /// </summary>
        public ActionResultDto() { }
        public ActionResultDto(Exception ex)
        {
            this.Result = StateMachineActionResult.Failed;
            Messages = new List<string>();
            Messages.Add(ex.ToString());
        }
        public StateMachineActionResult Result { get; set; }

        public IList<string> Messages { get; set; }
        public T Data { get; set; }
        /// <summary>
        /// Delegates to Data: with no Data, reading gives Guid.Empty and writing is dropped, so set
        /// Data before relying on Id.
        /// </summary>
        public override Guid Id 
        {
            get { if (Data != null) { return Data.Id; } 
                return Guid.Empty; }
            set { if (Data != null) { Data.Id = value; } }
        }
        public IList<UserAction> Actions { get; set; }
        public IList<UserInput> UserInputs { get; set; }
    }

    public class UserInput
    {
        /// <summary>
        /// This is the only constructor, so every instance needs all nine values.
        /// </summary>
        public UserInput(string key, string id, string dataFromUser, Guid auditId, string info, string errMsg,
            DateTime tokenDate, DateTime tokenExpirationDate, string anonymizedRecipient)
        {
            Key = key;
            Id = id;
            DataFromUser = dataFromUser;
            AuditId = auditId;
            Info = info;
            ErrMsg = errMsg;
            TokenDate = tokenDate;
            TokenExpirationDate = tokenExpirationDate;
            AnonymizedRecipient = anonymizedRecipient;
        }
        public string Key { get; set; }

        public string Id { get; set; }
        public string DataFromUser { get; set; }

        public Guid AuditId { get; set; }
        public string Info { get; set; }

        public string ErrMsg { get; set; }

        public DateTime TokenDate { get; set; }

        public DateTime TokenExpirationDate { get; set; }

        public string AnonymizedRecipient { get; set; }
    }
}
