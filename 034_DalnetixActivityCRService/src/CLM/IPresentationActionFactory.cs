/*
 * Builds presentation actions and their execution contexts from action configs, and loads a
 * presentation config by presentation id and manifest.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.ActivityCR.Service.CLM
{
    public interface IPresentationActionFactory
    {
        IPresentationAction GetAction(PresentationActionConfigDto action);
        IPresentationExecutionContext CreateContext(PresentationActionConfigDto actionconfig, IDictionary<string, object> data);
        /// <summary>
        /// Takes no manifest, so it applies to a whole presentation id.
        /// </summary>
        void ClearConfigFromCache(Guid presId);
        PresentationConfigDto GetConfig(Guid presId, string manifest);
    }
}
