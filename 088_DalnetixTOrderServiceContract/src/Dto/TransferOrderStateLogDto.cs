/*
 * Declares an order state log type that adds no members to ObjectWithIdDto.
 */
#region

using Dalnetix.Core.Dto;

#endregion

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class TransferOrderStateLogDto : ObjectWithIdDto
    {
    }
}
