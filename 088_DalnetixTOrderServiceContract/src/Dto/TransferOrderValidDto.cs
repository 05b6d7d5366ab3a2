/*
 * Extends the order DTO with a single StateShiftParameter string. The inherited DeepClone keeps
 * this runtime type, so that value is copied too.
 */
#region

using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract.Dto;

#endregion

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class TransferOrderValidDto : TransferOrderDto
    {
        public string StateShiftParameter { get; set; }
    }
}
