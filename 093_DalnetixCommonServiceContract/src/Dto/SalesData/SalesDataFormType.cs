/*
 * Sales data form kinds; Product is 0, Brand 1, and None comes last as 2.
 */
namespace Dalnetix.Common.Service.Contract.Dto.SalesData;

public enum SalesDataFormType
{
    Product,
    Brand,
    None
}
