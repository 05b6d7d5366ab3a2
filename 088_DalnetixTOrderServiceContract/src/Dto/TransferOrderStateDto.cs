/*
 * Records one state of a transfer order: the order, the date, the state value and the changing
 * user as a string, with its Id taken from ObjectWithIdDto.
 */
#region

using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using System;
using Dalnetix.Common.Service.Contract.Dto;

#endregion

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class TransferOrderStateDto : ObjectWithIdDto
    {
        public TransferOrderDto Order { get; set; }
        public DateTime Date { get; set; }
        public DramerexTypeDto State { get; set; }
        public string ChangeUser { get; set; }
    }
}
