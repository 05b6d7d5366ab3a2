/*
 * Contract that builds an IDataProvider from an untyped object argument.
 */
namespace Dalnetix.Dashboard.Service.Contract
{
    public interface IDataProviderFactory
    {
        IDataProvider CreateProvider(object obj);
    }
}
