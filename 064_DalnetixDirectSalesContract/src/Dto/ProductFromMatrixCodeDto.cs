/*
 * Holds the parts recognized from a matrix code, all kept as strings, including the expiration
 * date, alongside the raw code.
 */
namespace Dalnetix.DirectSales.Contract.Dto
{
    public class ProductFromMatrixCodeDto
    {
        public string GlobalTradeNumber { get; set; }
        public string ExpirationDate { get; set; }
        public string BatchNumber { get; set; }
        public string SerialNumber { get; set; }
        public string RawProductCode { get; set; }
    }
}
