/*
 * Reloads the cached lookup lists after clearing the SQL connection provider cache, either all of
 * them or only those tied to the given type codes. Lists reached through their singleton instances
 * are reloaded directly. Lists registered through AddStaticList are only reset, as one group.
 * Several lists reload on every call regardless of the filter.
 */
using welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.StaticLists;

using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Data.Sql;

using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Objects.StaticLists;

/// <summary>
/// Default impl. for reloading/resetting static lists.
/// </summary>
public static class StaticListRefresher
{

    /// <summary>
    /// Registered lists are reset together, only when the filter is null or contains 23.
    /// </summary>
    private static readonly List<IStaticList> StaticLists = [];
    /// <summary>
    /// A null filter reloads everything; an empty list reloads only the unconditional lists.
    /// </summary>
    public static void reloadAll(List<int>? refreshBeTypes = null)
    {
        SqlConnector.CnnProvider.ClearCache();

        CalendarSL.Instance.reload();

        RelTypeSL.Instance.reload();

        HPMessageLocationSL.Instance.reload();

        ProductGroupSL.Instance.Reload();

        // Integer division groups codes, so any code from 700 through 709 matches here.
        if (refreshBeTypes == null || refreshBeTypes.Any(be => (be / 10) == 70))
        {
            CostCenterGroupSL.Instance.reload();

            CostCenterSL.Instance.reload();
        }

        // Same grouping: codes 3600 through 3609 reload currencies and exchange rates.
        if (refreshBeTypes == null || refreshBeTypes.Any(be => (be / 10) == 360))
        {
            CurrencySL.Instance.reload();

            ExchangeRateSL.Instance.reload();
        }

        if (refreshBeTypes == null || refreshBeTypes.Contains(110))
        {
            GeoUnitSL.Instance.reload();
        }

        if (refreshBeTypes == null || refreshBeTypes.Contains(100))
        {
            OrgUnitSL.Instance.reload();
        }

        if (refreshBeTypes == null || refreshBeTypes.Contains(15))
        {
            PositionSL.Instance.reload();
        }

        // Either code reloads brands and products together.
        if (refreshBeTypes == null || refreshBeTypes.Contains(600) || refreshBeTypes.Contains(601))
        {
            ProductBrandSL.Instance.reload();

            ProductSL.Instance.reload();
        }

        if (refreshBeTypes == null || refreshBeTypes.Contains(1001))
        {
            SpecializationSL.Instance.reload();
        }

        if (refreshBeTypes == null || refreshBeTypes.Contains(5010))
        {
            DistributorSL.Instance.Reload();
        }

        if (refreshBeTypes == null || refreshBeTypes.Contains(23))
        {
            StaticLists.ForEach(x => x.Reset());
        }

        // The lists from here to the end reload on every call, whatever the filter holds.
        CoAttachTypeSL.Instance.reload();

        CoEntryAmountForTypeSL.Instance.reload();

        CoStateTypeSL.Instance.reload();

        CoTypeSL.Instance.reload();

        UserProfileGroupSL.Instance.Reload();

        UserProfileItemSL.Instance.Reload();

        COFieldSL.Instance.Reload();

        EDPaymentTypeSL.Instance.reload();

        ExpenseDiaryEntryDescriptionSL.Instance.reload();

        ExpenseDiaryEntryTypeSL.Instance.reload();

        ExpenseDiaryPeriodSL.Instance.reload();

        PaymentDueDateSL.Instance.reload();

        EDFieldSL.Instance.reload();
    }

    /// <summary>
    /// Lists added here are only reset, never reloaded, and only when the refresh includes code 23
    /// or no filter.
    /// </summary>
    public static void AddStaticList(IStaticList staticList)
    {
        StaticLists.Add(staticList);
    }

}
