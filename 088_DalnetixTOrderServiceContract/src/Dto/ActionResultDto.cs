using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    /// <summary>
    /// Vysledek akce na objednavce
    /// </summary>
    public class ActionResultDto : ObjectWithIdDto
    {

        /// <summary>
        /// Result of an action on an order; IsValid is set separately and is not derived from
        /// ErrorMessages.
        /// </summary>
        public bool IsValid { get; set; }

        public virtual TransferOrderDto Order { get; set; }

        /// <summary>
        /// V pripade ze existuje nejake chybove hlaseni
        /// </summary>
        public virtual IList<string> ErrorMessages { get; set; }

        /// <summary>
        /// Result and Actions carry the state machine outcome and the user actions offered next.
        /// </summary>
        public StateMachineActionResult Result { get; set; }
        public IList<UserAction> Actions { get; set; }
    }

}
