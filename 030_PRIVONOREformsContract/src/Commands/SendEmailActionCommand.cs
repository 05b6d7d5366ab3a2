/*
 * Carries a form plus the event, template, action id, note, attachment ids and placeholder values
 * for sending an email.
 */
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Common.Domain;
using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Commands
{
    public class SendEmailActionCommand
    {
        public SendEmailActionCommand()
        {
        }

        public FormDto Form { get; set; }
        public string EventName { get; set; }
        public string TemplateName { get; set; }
        public string ActionId { get; set; }

        public string Note { get; set; }

        /// <summary>
        /// Both lists start null because the constructor is empty, so check before adding.
        /// </summary>
        public List<Guid> AttachmentIds { get; set; }

        public List<PlaceholderValueWithReplace> PlaceholderValues { get; set; }
    }
}
