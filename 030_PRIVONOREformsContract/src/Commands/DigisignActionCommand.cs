/*
 * Carries a form, an action id and a template name for a signing request, plus one public string
 * constant.
 */
using PRIVONOR.Eforms.Contract.Dto;

namespace PRIVONOR.Eforms.Contract.Commands
{
    public class DigisignActionCommand
    {
        public const string DisplayDigisignUrl = "DISPLAY_DIGISIGN_URL";

        public DigisignActionCommand()
        {
        }
        public FormDto Form { get; set; }
        public string ActionId { get; set; }
        public string DigisignTemplate { get; set; }
    }
}
