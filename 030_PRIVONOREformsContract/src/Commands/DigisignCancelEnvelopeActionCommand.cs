/*
 * Carries a form and two strings, a field key and an email body, for cancelling a signing
 * envelope. All three start null.
 */
using PRIVONOR.Eforms.Contract.Dto;

namespace PRIVONOR.Eforms.Contract.Commands
{
    public class DigisignCancelEnvelopeActionCommand
    {
        public DigisignCancelEnvelopeActionCommand()
        {
        }

        public FormDto Form { get; set; }
        public string EnvelopeIdCoFieldKey { get; set; }
        public string CancelBodyEmail { get; set; }
    }
}
