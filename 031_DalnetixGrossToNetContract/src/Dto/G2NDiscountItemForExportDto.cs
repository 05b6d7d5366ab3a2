/*
 * A flat export row: distributor, customer and product identifiers as strings, plus a decimal MS
 * and an integer Kusy.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NDiscountItemForExportDto : ObjectWithIdDto
    {
        public string ID_Distributora { get; set; }
        public string zakaznicke_cislo { get; set; }
        public string ID_produktu { get; set; }
        public decimal MS { get; set; }
        public int Kusy { get; set; }
    }
}
