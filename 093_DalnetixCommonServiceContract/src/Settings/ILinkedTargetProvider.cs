/*
 * Saves an item with a parameter; both type parameters are contravariant inputs.
 */
namespace Dalnetix.Common.Service.Contract.Settings;

public interface ILinkedTargetProvider<in T, in TParam> where T : class
{
    void Save(T item, TParam param);
}
