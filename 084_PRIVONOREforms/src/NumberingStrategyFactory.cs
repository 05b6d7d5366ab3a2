/*
 * Resolves the numbering strategy registered in the service locator under the given id.
 */
using Dalnetix.Core.ServiceLocator;
using Serilog;

namespace PRIVONOR.Eforms;

/// <summary>
/// Factory zur Auflösung der jeweiligen Nummerierungsstrategie.
/// </summary>
public class NumberingStrategyFactory : INumberingStrategyFactory
{
    public NumberingStrategyFactory()
    {
    }

    public IDocNumberingStrategy Get(string id, out bool found)
    {
        found = false;

        IDocNumberingStrategy strategy = null;
        try
        {
            // Any lookup failure is logged and reported as found false with a null strategy
            // instead of being thrown.
            strategy = Locator.Get<IDocNumberingStrategy>(id);
            found = true;
        }
        catch (Exception e)
        {
            Log.Error(e.ToString());
        }

        return strategy;
    }
}
