/*
 * Contract for an ordered calculation step that evaluates an object against a variables
 * dictionary.
 */
using System.Collections.Generic;

namespace Dalnetix.TransferOrder.Common
{
    public interface ICalculation
    {
        string Id { get; set; }
        int Order { get; set; }

        bool IsInitialized { get; }
        void Initilize();

        void Eval(object o, IDictionary<string, object> variables);
    }
}
