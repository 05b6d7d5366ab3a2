/*
 * Resolves a document numbering strategy by string id, reporting found.
 */
namespace PRIVONOR.Eforms
{
    public interface INumberingStrategyFactory
    {
        IDocNumberingStrategy Get(string id, out bool found);
    }
}
