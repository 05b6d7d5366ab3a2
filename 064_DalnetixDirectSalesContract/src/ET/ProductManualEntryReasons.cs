/*
 * Declares no members; it derives from DramerexTypeEnumerationTable, passing itself as the type
 * argument.
 */
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.DirectSales.Contract.ET
{
    public class ProductManualEntryReasons : DramerexTypeEnumerationTable<ProductManualEntryReasons>
    {
    }
}
