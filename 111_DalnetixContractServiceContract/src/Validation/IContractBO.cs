/*
 * Contract shape for validation: core values, custom field values and a state shift parameter
 * string.
 */
using System.Collections.Generic;

namespace Dalnetix.Contract.Service.Contract.Validation
{
    public interface IContractBO
    {
        IContractVO Values { get; }
        List<ICoFieldValueVO> CustomFields { get; }
        string StateShiftParameter { get; }
    }
}
