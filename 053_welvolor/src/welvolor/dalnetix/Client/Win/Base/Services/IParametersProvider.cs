/*
 * Supplies named parameters as a string-keyed object dictionary through GetParameters.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
    public interface IParametersProvider
    {
        Dictionary<string, Object> GetParameters();
    }
}
