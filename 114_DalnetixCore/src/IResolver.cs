/*
 * Contract for looking up objects by type or name, plus existence checks.
 */
namespace Dalnetix.Core;

public interface IResolver
{
    T Resolve<T>();
    T Resolve<T>(string name);
    bool ContainsObject(string name);

    bool ContainsObject<T>();

    object Resolve(string name);
}
