/*
 * Contract with one parameterless method that returns a string.
 */
namespace Dalnetix.Core;

public interface IConfigurationAdapter
{
    string GetAsString();
}
