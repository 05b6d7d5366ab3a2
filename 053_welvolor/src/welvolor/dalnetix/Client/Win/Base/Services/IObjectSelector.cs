/*
 * Exposes one read-only object value through ObjectSelectorValue.
 */
namespace welvolor.dalnetix.Client.Win.Base.Services
{
    public interface IObjectSelector
    {
        object ObjectSelectorValue { get; }
    }
}
