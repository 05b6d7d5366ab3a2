/*
 * Looks up a form value processor by Guid id or key, reporting found.
 */
using System;

namespace PRIVONOR.Eforms
{
    public interface IFormValueProcessorFactory
    {
        IFormValueProcessor Get(Guid id, out bool found);
        IFormValueProcessor Get(string key, out bool found);
    }

}
