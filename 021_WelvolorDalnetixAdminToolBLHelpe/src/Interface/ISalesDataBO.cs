/*
 * Declares two listing operations, for brands and for products by product type and brand ids, both
 * taking empty-item and pApplyRPEData flags; withTypes defaults to false.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.SalesData;

#endregion

namespace Welvolor.Dalnetix.AdminTool.BLHelper.Interface
{
    public interface ISalesDataBO
    {
        List<ProductBrandVO> ListBrands(bool pAddEmptyItem, bool pApplyRPEData);

        List<ProductVO> ListProducts(Guid pProductTypeId, Guid pBrandId, bool pAddEmptyItem, bool pApplyRPEData, bool withBrandNames, bool withTypes = false);
    }
}
