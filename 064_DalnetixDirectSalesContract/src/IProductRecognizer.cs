/*
 * Turns a code string into its parsed parts as a ProductFromMatrixCodeDto.
 */
using static Dalnetix.DirectSales.Contract.Dto.ProductFromMatrixCodeDto;
using Dalnetix.DirectSales.Contract.Dto;

namespace Dalnetix.DirectSales.Contract
{
    public interface IProductRecognizer
    {
        ProductFromMatrixCodeDto Recognize(string code);
    }

}
