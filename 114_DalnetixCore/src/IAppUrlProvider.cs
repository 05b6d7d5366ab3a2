/*
 * Contract with a single method returning a parent URL as a string.
 */
namespace Dalnetix.Core;

public interface IAppUrlProvider
{
    string GetParentUrl();
}
