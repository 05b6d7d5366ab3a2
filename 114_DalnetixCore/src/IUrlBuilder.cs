/*
 * Contract building URL strings from a parameters object, optionally with an action name.
 */
namespace Dalnetix.Core;

public interface IUrlBuilder
{
    string GetUrl(object parameters);

    string GetUrl(string action, object parameters);
}
