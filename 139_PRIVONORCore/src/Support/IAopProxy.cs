/*
 * Lets a proxy be given, after creation, the inner instance of T it works with.
 */
namespace PRIVONOR.Core.Support;

public interface IAopProxy<in T>
{
    void SetImpl(T inner);
}
