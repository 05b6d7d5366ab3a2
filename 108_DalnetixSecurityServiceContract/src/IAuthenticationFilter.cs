/*
 * An authentication step that gets the request parameters and the shared FilterContext and returns
 * a bool.
 */
using System.Collections.Generic;

namespace Dalnetix.Security.Service.Contract
{
    public interface IAuthenticationFilter
    {
        bool Process(IDictionary<string, string> param,FilterContext contetx);
    }
}
