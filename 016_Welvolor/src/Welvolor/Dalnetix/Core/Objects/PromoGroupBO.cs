/*
 * Gives static lookups of promotion groups and promoted products, drawing on the PromoGroupDO
 * singleton and the ProductSL static list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;

namespace welvolor.dalnetix.Core.Objects
{
    public static class PromoGroupBO
    {
        public static List<PromoGroupVO> ListByOrgUnitsAndDate(List<OrgUnitVO> pOrgUnits, DateTime pDate)
        {
            return PromoGroupDO.Instance.list(pOrgUnits, pDate);
        }

        public static List<PromoGroupVO> List()
        {
            return PromoGroupDO.Instance.List();
        }

        public static List<ProductVO> GetPromotedProducts(UserVO user , List<Guid> productGroupTypes)
        {
            // The data object returns product ids, and each one is resolved through ProductSL. Ids
            // with no product found are dropped, so the result can be shorter than the id list but
            // keeps its order.
            return Data.Sql.PromoGroupDO.Instance.GetPromotedProducts(user , productGroupTypes).Select(id=>ProductSL.Instance.getItemById(id)).Where(p=>p!=null).ToList();
        }
    }
}
