/*
 * Pairs a candidate discount with a caption string. GetPossibleParents returns a list of these.
 */
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class PossibleParentDto
    {
        public G2NDiscountDto Discount { get; set; }

        public string Caption { get; set; }
    }
}
