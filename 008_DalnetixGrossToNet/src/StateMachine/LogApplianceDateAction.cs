/*
 * Stamps the process's discount with the current date and time as its appliance date, then
 * finishes with that discount.
 */
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.StateMachine;
using Dalnetix.Validation.Service.Contract;

namespace Dalnetix.GrossToNet.StateMachine
{
    /// <summary>
    /// Log last date which has been sended for approvement
    /// </summary>
    public class LogApplianceDateAction : DalnetixAction<G2NProcess>
    {
        #region Properties

        protected IValidationService ValidationService { get; set; }

        #endregion
        
        #region Methods
    
        protected override async Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = default)
        {
            G2NDiscountDto discount = context.G2NDiscount;

            // DateTime.Now keeps the time of day. GaltevanCZ_ApprovementCondition passes
            // ApplianceDate when it loads promoted product groups.
            discount.ApplianceDate = System.DateTime.Now;

            return Done(discount);
        }

        #endregion
    }
}
