/*
 * The action chooses between three outcomes, based on the user input keyed AddElectronicNumber and
 * the contract's CF_M_CSP value. A blank or whitespace-only input finishes at once if that value
 * is already filled, and otherwise requests the input. A non-blank input is trimmed and written to
 * the stored value row, which is either reused or newly built. It is also copied into the
 * in-memory value when one exists.
 */
using Welvolor.StateMachine;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Audit.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.StateMachine;
using Dalnetix.SYTEVIA.Language;


namespace Dalnetix.Contract.Service.StateMachine
{
    /// <summary>
    /// Asks for the electronic number while the contract has no paper number, and stores the number
    /// the user enters as the contract's paper number.
    /// </summary>
    public class FillElectronicNumberAction : ContractAction
    {
        private const string AddElectronicNumber = "AddElectronicNumber";
        private const string PaperNumberField = "CF_M_CSP";

        public IHibernateDaoSupportImpl Dao { get; set; }    

        protected override Task<IActionResult> InnerExecuteAsync(ContractProcess context, CancellationToken ct = default)
        {
            var contract = context.Contract;
            // Both lookups are null-safe, so a contract without values or a context without inputs
            // counts as nothing entered.
            var value = contract.Values?.FirstOrDefault(v => v.Field?.Key == PaperNumberField);
            var input = context.UserInputs?.FirstOrDefault(i => i.Key == AddElectronicNumber);

            if (string.IsNullOrWhiteSpace(input?.DataFromUser))
            {
                if (!string.IsNullOrWhiteSpace(value?.Value))
                {
                    return Task.FromResult(Done(contract));
                }

                // Keeps the workflow on this step until the number is entered.
                context.SkipNextAction = true;
                // The request uses the same AddElectronicNumber key that the input lookup above
                // matches.
                return Task.FromResult<IActionResult>(new UserInputActionResult(new UserInput(AddElectronicNumber,
                    contract.Id.ToString(), null, Guid.Empty, SYTEVIAStrings.AddElectronicNumber, null,
                    DateTime.Now, DateTime.MaxValue, null)));
            }

            // Trimming stores, for example, "  AB12 " as "AB12". The input is non-null here
            // because blank input has already returned above.
            var number = input.DataFromUser.Trim();
            // An active stored row for this contract and field is reused. Otherwise a new one is
            // built, and First throws if the contract or the CF_M_CSP field is not found.
            var stored = Dao.GetActive<CoValue>().FirstOrDefault(v => v.Contract.Id == contract.Id && v.Field.Key == PaperNumberField)
                ?? new CoValue
                {
                    Contract = Dao.GetActive<ContractDomain>().First(c => c.Id == contract.Id),
                    Field = Dao.GetActive<CoField>().First(f => f.Key == PaperNumberField),
                    Type = new DramerexType(contract.Type.Id),
                    Label = string.Empty
                };
            stored.Value = number;
            Dao.Save(stored);

            // Only an existing in-memory value is updated. When the row was just created,
            // contract.Values gains no entry for it.
            if (value != null)
            {
                value.Value = number;
            }

            return Task.FromResult(Done(contract));
        }
    }
}
