/*
 * Wraps the key/value result of a presentation action in the common operation-result shape.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System.Collections.Generic;
    using Dalnetix.Core.Dto;
    
    public class PresentationActionResultDto : OperationResultDto<IDictionary<string, object>>
    {
        /// <summary>
        /// Only Data is set. Every other inherited member is left at the base type's defaults.
        /// </summary>
        public static PresentationActionResultDto Create(IDictionary<string, object> data)
        {
            return new PresentationActionResultDto
            {
                Data = data
            };
        }
    }
}
