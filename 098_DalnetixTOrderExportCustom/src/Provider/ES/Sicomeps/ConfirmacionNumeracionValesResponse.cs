/*
 * Receives the confirmacionNumeracionVales answer; Result starts as an empty object, so it is not
 * null even without a result element.
 */
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps
{
    [XmlRoot("confirmacionNumeracionValesResponse", Namespace = BaseRequest.Namespace)]
    public class ConfirmacionNumeracionValesResponse
    {
        [XmlElement("confirmacionNumeracionValesResult", Namespace = "")]
        public ConfirmacionNumeracionValesResult Result { get; set; } = new ConfirmacionNumeracionValesResult();
    }
}
