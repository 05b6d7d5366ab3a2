/*
 * Carries a form, a note and an action id, all null until set.
 */
using PRIVONOR.Eforms.Contract.Dto;

namespace PRIVONOR.Eforms.Contract.Commands
{
    public class StateNoteActionCommand
    {
        public StateNoteActionCommand()
        {
        }

        public FormDto Form { get; set; }
        public string Note { get; set; }
        public string ActionId { get; set; }
    }
}
