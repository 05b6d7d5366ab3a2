/*
 * A factory that returns whatever provider the private Provider property holds at the time of the
 * call.
 */
using Dalnetix.TOrder.Service.Contract.BillToInstitution;

namespace Dalnetix.TOrder.Service.BillToInstitution
{
    public class SimpleBillToInstitutionProviderFactory : IBillToInstitutionProviderFactory
    {
        private IBillToInstitutionProvider Provider { get; set; }

        public IBillToInstitutionProvider GetProvider()
        {
            return Provider;
        }
    }
}
