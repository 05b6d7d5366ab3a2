/*
 * A count together with a list of signature descriptions.
 */
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class ParamSignatureDto
    {
        public int Count { get; set; }
        public List<string> SignatureDescription { get; set; }
    }
}
