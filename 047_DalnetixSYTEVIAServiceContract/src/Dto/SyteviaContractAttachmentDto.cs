/*
 * Pairs a set of attachments with the contract or sub-contract they belong to, typed through
 * IJOIContract.
 */
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto;

public class SyteviaContractAttachmentDto
{
    #region Properties

    public List<CoAttachmentDto> Attachments { get; set; }

    public IJOIContract SyteviaContract { get; set; }

    #endregion
}
