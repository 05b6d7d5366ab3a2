/*
 * Holds one immutable pair of a medicine code and a voucher code, both set only through the
 * constructor.
 */
namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps
{
    public class RectificacionVale
    {
        public string CodigoMedicamento { get; }
        public string CodigoVale { get; }

        public RectificacionVale(string codigoMedicamento, string codigoVale)
        {
            CodigoMedicamento = codigoMedicamento;
            CodigoVale = codigoVale;
        }
    }
}
