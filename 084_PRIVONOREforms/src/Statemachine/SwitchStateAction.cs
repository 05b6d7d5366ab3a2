/*
 * Writes the form's target state onto its contract. It loads the contract by form id, sets its
 * state to the entity for context.FormState and saves it. It then records a state history entry
 * and copies the new state id back onto the form DTO.
 */
using PRIVONOR.Eforms.Contract.Dto;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Domain;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.Validation.Service.Contract;
using Spring.Context;
using Welvolor.StateMachine;

namespace PRIVONOR.Eforms.Statemachine
{
    public class SwitchStateAction : DalnetixAction<FormProcess>
    {
        public IContractDao ContractDao { get; set; }

        public ISecurityService SecurityService { get; set; }

        public ICoValueDao CoValueDao { get; set; }

        public IDramerexTypeDao DramerexTypeDao { get; set; }
        protected HibernateDaoSupportImpl Dao { get; set; }

        public SwitchStateAction(IContractDao contractDao, ICoValueDao coValueDao,
            IDramerexTypeDao dramerexTypeDao, ISecurityService securityService)
        {
            ContractDao = contractDao;
            CoValueDao = coValueDao;
            DramerexTypeDao = dramerexTypeDao;
            SecurityService = securityService;
        }

        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
        {
            FormDto form = context.Form;
            var contract = ContractDao.Find(form.Id, false);
            // With no contract for this form, the action still succeeds and leaves the form's
            // StateId unchanged.
            if (contract == null)
            {
                return Task.FromResult<IActionResult>(Done(form));
            }
            contract.State = DramerexTypeDao.Find(context.FormState.Id, false);
            contract = ContractDao.Save(contract);
            // History is saved from the contract returned by Save, after the new state is
            // persisted.
            ContractDao.SaveStateHistory(contract);

            // Keeps the DTO handed to Done in step with the saved contract.
            form.StateId = contract.State.Id;

            return Task.FromResult<IActionResult>(Done(form));
        }
    }
}
