/*
 * Declares a clone method that returns the copy as T instead of object.
 */
namespace PRIVONOR.Core.Support;

public interface ICloneable<out T> where T : class
{
    T TypedClone();
}
