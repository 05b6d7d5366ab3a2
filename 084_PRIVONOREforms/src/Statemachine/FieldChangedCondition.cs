/*
 * A condition that tells whether a form field's value changed after the latest recorded state for
 * a state key. It compares the value's Changedate with that state's Date; Not inverts the result.
 * A missing value or a missing state returns true regardless of Not. During rights evaluation the
 * answer is always true.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Eforms.Contract;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Common.Helpers;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.StateMachine;
using Serilog;

namespace PRIVONOR.Eforms.Statemachine
{
    public class FieldChangedCondition : DalnetixCondition<FormProcess>
    {
        public bool Not { get; set; }
        public IContractDao ContractDao { get; set; }

        protected override Task<bool> EvalAsync(FormProcess context, CancellationToken ct = default)
        {
            //prvni parametr -> field key; 2. -> jaky field state key hledam (pokud neni, pouzije se prvni field key)
            if (this.m_params.Length < 1)
            {
                return Task.FromResult(false);
            }

            if (context.CurrentlyEvaluatingRights)
            {
                return Task.FromResult(true);
            }

            var fieldKey = m_params[0];
            var fieldStateKey = m_params.Length > 1 ? m_params[1] : fieldKey;

            FormDto dto = context.CurrentForm;
            CoValue value = ContractDao.GetValue(context.CurrentForm.Id, fieldKey);
            if (value == null)
            {
                return Task.FromResult(true);
            }

            var latestStates = this.ContractDao.GetLatestCoStateForContract(dto.Id, fieldStateKey);
            // The latest-state lookup returns a dictionary, and only the entry under the state key
            // counts.
            if (!latestStates.TryGetValue(fieldStateKey, out CoState state))
            {
                return Task.FromResult(true);
            }

            // Strictly later: a change at 10:05 after a state at 10:00 gives true, while equal
            // timestamps give false.
            var eres = value.Changedate > state.Date;
            if (!this.Not)
            {
                return Task.FromResult(eres);
            }

            return Task.FromResult(!eres);
        }
    }
}
