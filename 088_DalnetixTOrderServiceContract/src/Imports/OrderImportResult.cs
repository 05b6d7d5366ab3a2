using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service.Contract.Imports
{

    /// <summary>
    /// Result of an order import; Orders carries every order parsed from the imported document,
    /// alongside the base validity and messages.
    /// </summary>
    public class OrderImportResult : ActionResultDto
    {

        /// <summary>
        /// Vsechny objednavky ktere jsou obsazeny i v XML dokumentu
        /// </summary>
        public List<TransferOrderDto> Orders { get; set; }

    }

}
