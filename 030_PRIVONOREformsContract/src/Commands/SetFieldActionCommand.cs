/*
 * Carries a form, a field key, an expression string and an action id. All four start null.
 */
using PRIVONOR.Eforms.Contract.Dto;

namespace PRIVONOR.Eforms.Contract.Commands
{
    public class SetFieldActionCommand
    {
        public SetFieldActionCommand()
        {
        }

        public FormDto Form { get; set; }
        public string FieldKey { get; set; }
        public string Expression { get; set; }
        public string ActionId { get; set; }
    }
}
