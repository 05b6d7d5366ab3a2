/*
 * Carries only the form for the child contract; Form starts null.
 */
using PRIVONOR.Eforms.Contract.Dto;

namespace PRIVONOR.Eforms.Contract.Commands
{
    public class CreateChildContractCommand
    {
        public CreateChildContractCommand()
        {
        }

        public FormDto Form { get; set; }
    }
}
