/*
 * Declares a calculation settings class that has no members.
 */
using Dalnetix.Common.Service.Contract.Dto;

using Dalnetix.TOrder.Service.Contract;

using Dalnetix.TOrder.Service.Contract.Dto;



namespace Dalnetix.TransferOrder.Common

{
    public class CalculationSettings
    {

    }
}
