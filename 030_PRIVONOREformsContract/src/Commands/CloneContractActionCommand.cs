/*
 * Carries only the form to clone; Form stays null until set.
 */
using PRIVONOR.Eforms.Contract.Dto;

namespace PRIVONOR.Eforms.Contract.Commands
{
    public class CloneContractActionCommand
    {
        public CloneContractActionCommand()
        {
        }

        public FormDto Form { get; set; }
    }
}
