/*
 * Keeps one process-wide cached list of distributors, loaded at construction through the
 * business-object layer. It offers lookups by id or by value equality, and filters for
 * transfer-order and sales-data validity windows.
 */
using welvolor.dalnetix.Core.Values;

using TelsaVio.Core.Values;

using System;
using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Objects.StaticLists;

public class DistributorSL
{
    public static readonly DistributorSL Instance = new DistributorSL();

    private List<DistributorVO> list;
    public List<DistributorVO> List
    {
        // When static lists are disabled globally, every read queries afresh and the cached copy
        // is ignored.
        get => BaseVO.DisableStaticLists ? DistributorBO.List() : list;
        private set => list = value;
    }

    private DistributorSL()
    {
        Reload();
    }

    public void Reload()
    {
        List = DistributorBO.List();
    }

    public DistributorVO Find(Guid id)
    {
        // Returns null when no distributor matches.
        return List.Find(i => i.Id == id);
    }

    public DistributorVO Find(IValueObject vo)
    {
        return List.Find(i => i.Equals(vo));
    }

    public IEnumerable<DistributorVO> GetActiveListForTransferOrders(DateTime validity)
    {
        // A default end date means open-ended, and both bounds are inclusive, so a validity equal
        // to the from date counts as active.
        return List.Where(i => i.TOValidFrom <= validity && (i.TOValidTo == default || i.TOValidTo >= validity));
    }

    public IEnumerable<DistributorVO> GetActiveListForSalesData(DateTime dateFrom, DateTime dateTo)
    {
        // Keeps distributors whose sales-data window overlaps the range: they start on or before
        // dateTo and end on or after dateFrom, or have no end.
        return List.Where(i => i.SDValidFrom <= dateTo && (i.SDValidTo == default || i.SDValidTo >= dateFrom));
    }
}
