using Dalnetix.Common.Service.Contract.Dto;
using System;

namespace Dalnetix.SYTEVIA.Service.Contract.Dto
{
    /// <summary>
    /// Members shared by contract DTOs, including a State typed as DramerexTypeDto.
    /// </summary>
    public interface IJOIContract
    {
        string Number { get; set; }
        decimal Value { get; set; }
        DateTime Date { get; set; }
        DramerexTypeDto State { get; set; }
        /// <summary>
        /// Currency is a string separate from Value.
        /// </summary>
        string Currency { get; set; }
    }
}
