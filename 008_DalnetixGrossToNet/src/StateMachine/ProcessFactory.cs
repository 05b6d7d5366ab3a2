/*
 * Builds a G2NProcess around a discount DTO and chooses its single active state: the state stored
 * on the discount, or the state model's initial state when none is stored yet.
 */
using Welvolor.StateMachine;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Core.Dto;

namespace Dalnetix.GrossToNet.StateMachine
{
    public class ProcessFactory
    {
        public virtual IG2NDiscountDao G2NDiscountDao { get; set; }

        public virtual G2NProcess CreateProcess(G2NDiscountDto dto, IStateModel statemodel)
        {
            G2NProcess p = new G2NProcess();

            p.Id = dto.Id.ToString();
            p.G2NDiscount = dto;

            // A Guid.Empty Id counts as having no state, in the same way as a null State.
            if (dto.State == null || dto.State.Id == Guid.Empty)
            {
                // First throws InvalidOperationException if the model has no state marked as
                // initial.
                p.ActiveStates.Add(statemodel.States.First(x => x.IsInitialState).Id);
            }
            else
            {
                // The stored state Guid is turned into a string so that it matches the string Ids
                // held in ActiveStates.
                p.ActiveStates.Add(dto.State.Id.ToString());
            }

            return p;
        }
    }
}
