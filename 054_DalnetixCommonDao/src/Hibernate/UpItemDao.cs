/*
 * Loads UpItem rows through NHibernate criteria queries and, in FindByGroups and the
 * three-argument GetItems, fills each item's Values from a second UpValue query. Item queries
 * apply AddActiveFlag and AddValidityFilter, narrow by group through a join on Group (and its
 * GroupType for key filters), collapse duplicate root rows with DistinctRootEntity and order by
 * Sorder then Name. Values are then matched to items in memory by Item.Id, so the value query only
 * makes sense after the item list is loaded. The remaining methods look up one value by id, values
 * by text, or an item by key.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using NHibernate.Transform;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Dao.Hibernate;

public class UpItemDao : HibernateDao<UpItem>, IUpItemDao
{
    /// <summary>
    /// Joins Group and its GroupType and keeps items whose group type Key equals groupTypeKey; the
    /// Group sub-criteria is returned so a caller can add further group restrictions.
    /// </summary>
    private static ICriteria FilterGroup(ICriteria itemCriteria, string groupTypeKey)
    {
        var g = itemCriteria.CreateSubCriteria<UpItem>(x => x.Group);
        g.CreateSubCriteria<UpGroup>(x => x.GroupType).Add(Restrictions.Where<DramerexType>(x => x.Key == groupTypeKey));
        return g;
    }

    private static ICriteria FilterGroupById(ICriteria itemCriteria, Guid groupTypeId)
    {
        var g = itemCriteria.CreateSubCriteria<UpItem>(x => x.Group);
        g.CreateSubCriteria<UpGroup>(x => x.GroupType).Add(Restrictions.Where<DramerexType>(x => x.Id == groupTypeId));
        return g;
    }

    /// <summary>
    /// Keeps items whose Group Id is in allowedGroups; the list is copied to an array for IsIn.
    /// </summary>
    private static ICriteria FilterGroupByList(ICriteria itemCriteria, IList<Guid> allowedGroups)
    {
        var f = itemCriteria.CreateSubCriteria<UpItem>(x => x.Group);
        f.Add(Restrictions.On<UpGroup>(x => x.Id).IsIn(allowedGroups.ToArray()));
        return f;
    }

    public IList<UpItem> GetItems(Guid? targetId, Guid? itemId, IList<Guid> allowedgroups = null)
    {
        var r = DoGetSession();
        var criteria = r.CreateCriteria<UpItem>();
        criteria.AddActiveFlag().AddValidityFilter();
        // A null or empty list adds no group restriction, so items of every group are returned.
        if (allowedgroups != null && allowedgroups.Any())
            FilterGroupByList(criteria, allowedgroups);
        if (itemId.HasValue)
            criteria.Add(Restrictions.Where<UpItem>(x => x.Id == itemId.Value));
        // Joins can yield the same item more than once; DistinctRootEntity collapses those rows
        // into one entity each after they are read.
        criteria.SetResultTransformer(Transformers.DistinctRootEntity);
        criteria.AddOrder(Order.Asc("Sorder")).AddOrder(Order.Asc("Name"));

        var l = criteria.List<UpItem>();

        // The value query is not limited to the loaded items; values whose Item is not in l are
        // simply not attached below.
        criteria = r.CreateCriteria<UpValue>();
        criteria.AddActiveFlag();
        var icriteria = criteria.CreateSubCriteria<UpValue>(x => x.Item);
        // targetId matches a value when it equals any of its seven references, such as the owner,
        // product or period id.
        if (targetId.HasValue)
            criteria.Add(
                Restrictions.Where<UpValue>(x =>
                    x.Owner.Id == targetId ||
                    x.EventId == targetId ||
                    x.EventAttendeeId == targetId ||
                    x.CarId == targetId ||
                    x.Product.Id == targetId ||
                    x.Period.Id == targetId ||
                    x.G2NDiscountId == targetId));
        if (itemId.HasValue)
            criteria.Add(Restrictions.Where<UpValue>(x => x.Item.Id == itemId.Value));
        var v = criteria.List<UpValue>();

        // Matching happens in memory: with items A and B and values for A, A and C, A gets two
        // values, B gets an empty list and C's value is dropped.
        foreach (var item in l)
        {
            IList<UpValue> list = v.Where(x => x.Item.Id == item.Id).ToList();
            item.Values = list;
        }

        return l.ToList();
    }

    public IList<UpItem> FindByGroups(
        IList<Guid> grps, Guid? targetid = null, DateTime? date = null,
        IList<string> allowedkeys = null, IList<string> allowedgroupkeys = null,
        string collate = null, IList<string> filteredkeys = null)
    {
        var s = DoGetSession();
        var criteria = s.CreateCriteria<UpItem>();
        criteria.AddActiveFlag().AddValidityFilter();

        // grps is passed with a limit of 2000 ids; a longer list adds no group Id restriction at
        // all.
        CreateFindByGroupsRestrictions(grps, date, allowedkeys, allowedgroupkeys, collate, filteredkeys, 2000, criteria);
        criteria.SetResultTransformer(Transformers.DistinctRootEntity);
        criteria.AddOrder(Order.Asc("Sorder")).AddOrder(Order.Asc("Name"));

        // Each key adds its own restriction and ICriteria combines separate restrictions with AND,
        // so an item's Key must match every allowed key and none of the filtered keys.
        void AddAllowed(ICriteria c)
        {
            if (allowedkeys != null)
                foreach (var ak in allowedkeys)
                    c.Add(QueryHelper.Like(new List<string> { "Key" }, ak, MatchMode.Anywhere, collate));
            if (filteredkeys != null)
                foreach (var fk in filteredkeys)
                    c.Add(QueryHelper.NotLike(new List<string> { "Key" }, fk, MatchMode.Anywhere, collate));
        }

        AddAllowed(criteria);

        var l = criteria.List<UpItem>();

        var valueCriteria = s.CreateCriteria<UpValue>();
        valueCriteria.AddActiveFlag();
        var itemCriteria = valueCriteria.CreateSubCriteria<UpValue>(x => x.Item);
        if (targetid.HasValue)
            valueCriteria.Add(
                Restrictions.Where<UpValue>(x =>
                    x.Owner.Id == targetid || x.EventId == targetid || x.EventAttendeeId == targetid ||
                    x.CarId == targetid || x.Product.Id == targetid || x.G2NDiscountId == targetid));
        // date is applied to the joined item in the value query only; the item query above calls
        // AddValidityFilter without it.
        if (date.HasValue)
            itemCriteria.AddValidityFilter(date);
        // Restricting values to the loaded item ids keeps the second query to values that will
        // actually be attached.
        valueCriteria.Add(Restrictions.In("Item.Id", l.Select(x => x.Id).Distinct().ToArray()));
        var v = valueCriteria.List<UpValue>();

        foreach (var item in l)
        {
            IList<UpValue> list = v.Where(x => x.Item.Id == item.Id).ToList();
            item.Values = list;
        }

        return l.ToList();
    }

    private static void CreateFindByGroupsRestrictions(
        IList<Guid> grps, DateTime? date, IList<string> allowedkeys, IList<string> allowedgroupkeys,
        string collate, IList<string> filteredkeys, int grpCountHibernateLimit, ICriteria criteria)
    {
        criteria.AddActiveFlag();

        var CrGroup = criteria.CreateCriteria("Group");
        var CrGroupType = CrGroup.CreateSubCriteria<UpGroup>(x => x.GroupType);
        // With grps null or longer than the limit, items are not restricted by group id;
        // allowedgroupkeys and filteredkeys still apply to the group type Key.
        if (grps != null && grps.Count <= grpCountHibernateLimit)
            CrGroup.Add(Restrictions.In("Id", grps.ToArray()));
        if (allowedgroupkeys != null)
            foreach (var ak in allowedgroupkeys)
                CrGroupType.Add(QueryHelper.Like(new List<string> { "Key" }, ak, MatchMode.Anywhere, collate));

        if (filteredkeys != null)
            foreach (var fk in filteredkeys)
                CrGroupType.Add(QueryHelper.NotLike(new List<string> { "Key" }, fk, MatchMode.Anywhere, collate));
    }

    public IList<UpItem> GetItems(List<Guid> groups)
    {
        var r = DoGetSession();
        var criteria = r.CreateCriteria<UpItem>();
        criteria.AddActiveFlag().AddValidityFilter();
        var icriteria = criteria.CreateSubCriteria<UpItem>(x => x.Group);
        // A null or empty groups list leaves the Group join unrestricted.
        if (groups is { Count: > 0 })
            icriteria.Add(Restrictions.On<UpGroup>(x => x.Id).IsIn(groups.ToArray()));
        criteria.SetResultTransformer(Transformers.DistinctRootEntity);
        criteria.AddOrder(Order.Asc("Sorder")).AddOrder(Order.Asc("Name"));

        var l = criteria.List<UpItem>();

        return l.ToList();
    }

    /// <summary>
    /// The joins on Item, its Group and GroupType, and its Type carry no restrictions. UniqueResult
    /// returns null when no row matches and throws when more than one does; with valueId null every
    /// active value matches.
    /// </summary>
    public UpValue GetValue(Guid? valueId)
    {
        var r = DoGetSession();
        var ex = r.CreateCriteria<UpValue>();
        ex.AddActiveFlag();
        var c = ex.CreateSubCriteria<UpValue>(x => x.Item);
        c.CreateSubCriteria<UpItem>(x => x.Group).CreateSubCriteria<UpGroup>(x => x.GroupType);
        c.CreateSubCriteria<UpItem>(x => x.Type);
        if (valueId.HasValue)
            ex.Add(Restrictions.Where<UpValue>(x => x.Id == valueId.Value));
        return ex.UniqueResult<UpValue>();
    }

    public IList<UpValue> FindByValue(Guid profileId, string value)
    {
        var r = DoGetSession();
        var ex = r.CreateCriteria<UpValue>();
        ex.AddActiveFlag();
        ex.Add(Restrictions.Where<UpValue>(x => x.Value == value));
        // profileId is compared with the Id of the value's Item, so the result is the active
        // values of that one item whose text equals value.
        ex.CreateSubCriteria<UpValue>(x => x.Item).Add(Restrictions.Where<UpItem>(i => i.Id == profileId));
        return ex.List<UpValue>();
    }

    public UpItem FindByKey(string groupType, string key)
    {
        var r = DoGetSession();
        var ex = r.CreateCriteria<UpItem>();
        ex.AddActiveFlag().AddValidityFilter();
        ex.Add(Restrictions.Where<UpItem>(i => i.Key == key));
        FilterGroup(ex, groupType);
        // SetMaxResults(1) fetches at most one row; with no ordering, which of several matches is
        // returned is not fixed, and null is returned when none match.
        return ex.SetMaxResults(1).List<UpItem>().FirstOrDefault();
    }
}
