using System.ServiceModel;
using Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps;

namespace SicomepsVales
{
    /// <summary>
    /// The SOAP body of the operacionVales call: the operacionVales element itself.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    internal class operacionValesRequest
    {
        [MessageBodyMember(Namespace = "https://vales.sicomeps.san.gva.es", Order = 0)]
        public OperacionValesRequest operacionVales;

        public operacionValesRequest()
        {
        }

        public operacionValesRequest(OperacionValesRequest operacionVales)
        {
            this.operacionVales = operacionVales;
        }
    }
}
