/*
 * Resolves an IClmAction by id from a CLM presentation configuration.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;

namespace Dalnetix.ActivityCR.Service.CLM
{
    public interface IClmActionFactory
    {
        IClmAction GetAction(ClmPresentationConfigDto config, string id);

    }
}
