/*
 * Declares a factory with one method that returns an IBillToInstitutionProvider.
 */
namespace Dalnetix.TOrder.Service.Contract.BillToInstitution
{
    public interface IBillToInstitutionProviderFactory
    {
        IBillToInstitutionProvider GetProvider();
    }
}
