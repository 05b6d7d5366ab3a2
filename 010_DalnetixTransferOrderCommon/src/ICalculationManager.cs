/*
 * Contract exposing a resolver, a default calculator, and by-name lookups of calculators,
 * formatted settings and configuration.
 */
using Dalnetix.Core;

namespace Dalnetix.TransferOrder.Common
{
    public interface ICalculationManager
    {
        IResolver Resolver { get; set; }
        ICalculator Calculator { get; }
        ICalculator GetCalculator(string name);
        object GetCalculatorSettings(string name, string formater);
        string GetSpringConfiguration(string name);
    }
}
