/*
 * Offers static entry points for reading sales discount to transfer order relation values, each
 * forwarding its arguments unchanged to the SalesDiscountTORelDO singleton and returning its
 * result as is. No filtering, caching or checking happens here. The data object decides how null
 * optional date and template arguments are handled, and what key the dated ListRelation dictionary
 * is grouped by.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Data.Sql.TransferOrders;

namespace welvolor.dalnetix.Core.Objects.TransferOrders;

public class SalesDiscountTORelBO : BaseBO<SalesDiscountTORelVO, SalesDiscountTORelDO>
{
    public static List<SalesDiscountTORelVO> ListWithDetails()
    {
        return SalesDiscountTORelDO.Instance.ListWithDetails();
    }

    public static List<SalesDiscountTORelVO> ListWithDetailsByDate(DateTime? from, DateTime? to, System.Guid? templateId)
    {
        return SalesDiscountTORelDO.Instance.ListWithDetailsByDate(from, to, templateId);
    }

    public static List<SalesDiscountTORelVO> ListWithDetails(System.Guid salesDiscount)
    {
        return SalesDiscountTORelDO.Instance.ListWithDetails(salesDiscount);
    }

    public static List<SalesDiscountTORelVO> ListRelation()
    {
        return SalesDiscountTORelDO.Instance.ListRelation();
    }

    public static Dictionary<Guid, List<SalesDiscountTORelVO>> ListRelation(DateTime from, DateTime to)
    {
        return SalesDiscountTORelDO.Instance.ListRelation(from, to);
    }
}
