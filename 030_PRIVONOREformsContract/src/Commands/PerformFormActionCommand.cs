/*
 * Holds a request to run an action on a form, and the result it returns. The request carries the
 * form, the action id, confirmation keys and their data, an optional template id, a note and
 * signatures. The result carries an id, messages, the state-machine outcome, the available actions
 * and the templates.
 */
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Commands
{
    public class PerformFormActionCommand
    {
        public PerformFormActionCommand()
        {
            // Only Signatures is pre-filled, so callers can add to it at once. ConfirmationKeys
            // and ConfirmationKeysData stay null until set.
            Signatures = new List<SignatureDto>();
        }

        public FormDto Form { get; set; }

        public Guid? Id { get; set; }

        public string ActionId { get; set; }

        public string ConfirmationKey { get; set; }

        public IList<string> ConfirmationKeys { get; set; }

        public Dictionary<string, object> ConfirmationKeysData { get; set; }

        public Guid? SelectedTemplateId { get; set; }

        public byte[] Signature { get; set; }

        public IList<SignatureDto> Signatures { get; set; }

        public string Note { get; set; }
    }

    public class PerformFormActionCommandResult
    {
        public Guid Id { get; set; }
        public IList<string> Messages { get; set; }
        public StateMachineActionResult Result { get; set; }
        public IList<UserAction> Actions { get; set; }
        public IList<SelectListItemWithValidDto> Templates { get; set; }
    }
}
