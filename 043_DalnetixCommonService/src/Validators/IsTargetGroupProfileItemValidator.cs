/*
 * Accepts a dynamic-field value only if its item is one of the target groups listed for the
 * value's author in the TargetGroups entity table; a non-DFValueDto input or a missing author
 * fails.
 */
using System.Linq;

using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.Common.Service.Validators
{
    public class IsTargetGroupProfileItemValidator : Spring.Validation.BaseSimpleValidator
    {
        protected override bool Validate(object objectToValidate)
        {
            var dfv = objectToValidate as DFValueDto;
            if (dfv == null || dfv.Author == null)
            {
                return false;
            }
            return ET.TargetGroups.ET[dfv.Author.Value].Any(tg => tg.DfItemId == dfv.ItemId);
        }
    }
}
