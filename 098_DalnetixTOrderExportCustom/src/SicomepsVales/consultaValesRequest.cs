using System.ServiceModel;
using Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps;

namespace SicomepsVales
{
    /// <summary>
    /// The SOAP body of the consultaVales call: the consultaVales element itself.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    internal class consultaValesRequest
    {
        [MessageBodyMember(Namespace = "https://vales.sicomeps.san.gva.es", Order = 0)]
        public ConsultaValesRequest consultaVales;

        public consultaValesRequest()
        {
        }

        public consultaValesRequest(ConsultaValesRequest consultaVales)
        {
            this.consultaVales = consultaVales;
        }
    }
}
