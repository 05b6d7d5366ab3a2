/*
 * Contract for an identified action that can be marked initial or final and run with a name,
 * dynamic data and a context dictionary.
 */
using System.Collections.Generic;
using System.Dynamic;

namespace Dalnetix.ActivityCR.Service.CLM
{
    public interface IClmAction
    {
        string Id { get; set; }
        public bool IsInitial { get; set; }
        public bool IsFinal { get; set; }

        object Execute(string name, ExpandoObject data, Dictionary<string, object> context);
    }
}
