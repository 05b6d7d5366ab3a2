/*
 * Holds one G2N discount as the state-machine process context. The discount is exposed as Data and
 * its owner's Id as DataOwner, so G2NDiscount must be set before either is read. On each state
 * activation, the discount's State is looked up from the state id before the base activation runs.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Contract.ET;
using Dalnetix.StateMachine;

namespace Dalnetix.GrossToNet.StateMachine
{
    /// <summary>
    /// G2N process.
    /// </summary>
    public class G2NProcess : Process, IDataProcess, IDataOwnerProcess
    {
        /// <summary>
        /// <inheritdoc cref="IDataProcess.Data"/>
        /// </summary>
        public object Data => this.G2NDiscount;
        
        /// <summary>
        /// <inheritdoc cref="IDataOwnerProcess.DataOwner"/>
        /// </summary>
        public Guid DataOwner => this.G2NDiscount.Owner.Id;

        /// <summary>
        /// G2N discount.
        /// </summary>
        public G2NDiscountDto G2NDiscount { get; set; }
        
        /// <summary>
        /// <inheritdoc cref="UserConfirmationDto.Key"/>
        /// </summary>
        public string UserConfirmationKey { get; set; }

        /// <summary>
        /// Current gross to net state
        /// </summary>
        public string StateShiftParameter { get; set; }
        
        /// <summary>
        /// <inheritdoc cref="IG2NService.ActivateStateAsync"/>
        /// </summary>
        public override async Task ActivateStateAsync(string stateId, CancellationToken ct = default)
        {
            // stateId must be a Guid string, or new Guid throws FormatException. If no state entry
            // has that Id, First throws InvalidOperationException.
            this.G2NDiscount.State = EnumerationTables.AbstractEnumerationTable<G2NDiscountStates, DramerexTypeDto>.ET.First(x => x.Id == new Guid(stateId));
            await base.ActivateStateAsync(stateId, ct).ConfigureAwait(false);
        }
    }
}
