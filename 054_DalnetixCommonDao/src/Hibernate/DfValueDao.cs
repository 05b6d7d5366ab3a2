/*
 * Builds NHibernate subqueries and queries over DfValue, mostly projecting the Owner of matching
 * values so that other queries can use them as id lists. GetTargetGroupSubQuery feeds
 * FindTargetGroupValue and GetTargetGroup. These turn its detached criteria into executable
 * criteria on the current session and reset the projection. GetProfilesSubQuery and
 * GetFullTextProfileSubQuery only build detached criteria and run nothing themselves. The
 * remaining finders query DfValue directly with an Active filter. FindByProfileValueHistory runs
 * native SQL over history, institution, address and type views and maps each row to an
 * InstitutionDto by hand.
 */
namespace Dalnetix.Common.Dao.Hibernate
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Dalnetix.Common.Dao.Contract;
    using Dalnetix.Common.Domain;
    using Dalnetix.Common.Service.Contract.Dto;
    using Dalnetix.Core;
    using Dalnetix.Core.Dao;
    using Dalnetix.Core.Dao.Hibernate;
    using Dalnetix.Core.Domain;
    using FluentNHibernate.Conventions;
    using NHibernate;
    using NHibernate.Criterion;
    using NHibernate.Type;
    using Welvolor.ExpressionTree;
    using Spring.Transaction.Interceptor;

    public class DfValueDao : HibernateDao<DfValue>, IDfValueDao
    {
        /// <summary>
        /// Gets the organisations for user.
        /// </summary>
        /// <param name="userid">The userid.</param>
        /// <returns>The detached criteria.</returns>
        public static object GetTargetGroupSubQuery(Guid userid, Guid? tgitemid)
        {
            var detachedCriteria = DetachedCriteria.For<DfValue>();
            detachedCriteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            detachedCriteria.Add(Restrictions.Where<DfValue>(x => x.User.Id == userid && x.Value == "1"));
            detachedCriteria.SetProjection(Projections.Property<DfValue>(x => x.Owner));
            var dfItemsCriteria = detachedCriteria.CreateCriteria("DfItem");

            if (tgitemid != null)
            {
                dfItemsCriteria.Add(Restrictions.Where<DfItem>(x => x.Id == tgitemid.Value));
            }
            else
            {
                // Computed once so both period bounds are compared against the same date, and both
                // bounds are inclusive.
                var now = DateTime.Today.ToUtcDate();
                // CreateCriteria makes an inner join, so items without a Period cannot match in
                // this branch.
                dfItemsCriteria.CreateCriteria("Period").Add(Restrictions.Where<Period>(x => x.DateFrom <= now && x.DateTo >= now));
            }

            return detachedCriteria;
        }

        /// <summary>
        /// Returns a list whose first element is the base active-DfValue criteria. The same list
        /// instance is handed to DfFlatNodeVisitor, so whatever it holds after evaluation is what
        /// the caller gets. The Owner projection is set on the first element only after the visitor
        /// has run.
        /// </summary>
        public static IList<NHibernate.Criterion.DetachedCriteria> GetProfilesSubQuery(IList<DfValue> profiles, FlatNode fn = null)
        {
            var criteria = new List<NHibernate.Criterion.DetachedCriteria>();

            // make detach query
            DetachedCriteria detachedCriteria = DetachedCriteria.For<DfValue>();
            detachedCriteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.Add(detachedCriteria);

            FlatNode profileCondition = null;

            //// expand profiles
            if (profiles != null && profiles.Count > 0)
            {
                // Values of one item form an OR and different items are ANDed; e.g. (A,"x"),
                // (A,"y"), (B,"z") becomes (A = x OR A = y) AND B = z, with the item id as a
                // string naming each node.
                var groups = profiles.GroupBy(x => x.DfItem.Id);

                var builder = new FlatNodeBuilder();
                profileCondition = builder.MultipleAnd();

                foreach (var profileConditionItem in groups)
                {
                    var profilePropertyCondition = builder.MultipleOr();
                    foreach (var profileItemCondition in profileConditionItem)
                    {
                        profilePropertyCondition.Add(builder.EqNode(profileItemCondition.DfItem.Id.ToString(), profileItemCondition.Value));
                    }
                    profileCondition.Add(profilePropertyCondition);
                }
            }

            if (fn != null || profileCondition != null)
            {
                var visitor = new DfFlatNodeVisitor(criteria);

                if (fn != null)
                {
                    // When both are given, fn is evaluated before the profile condition.
                    visitor.Eval(fn);
                }

                if (profileCondition != null)
                {
                    visitor.Eval(profileCondition);
                }
            }
            
            detachedCriteria.SetProjection(Projections.Property<DfValue>(x => x.Owner));

            return criteria;
        }
        
        /// <summary>
        /// Projects the Owners of active values of item ftsp whose value, wrapped in bars, matches
        /// searchterms with MatchMode.Anywhere under the given collation.
        /// </summary>
        public static DetachedCriteria GetFullTextProfileSubQuery(Guid ftsp, string searchterms, string collate)
        {
            DetachedCriteria detachedCriteria = DetachedCriteria.For<DfValue>();
            detachedCriteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            detachedCriteria.Add(Restrictions.Eq("DfItem.Id", ftsp));

            // add restrictions, search for Value_0064
            var restriction = QueryHelper.Like(
                Projections.SqlProjection(
                    "'|' + VALUE_0064 + '|' as myDfVal",
                    new[] { "myDfVal" },
                    new IType[] { NHibernateUtil.String }),
                string.Format("{0}", searchterms),
                MatchMode.Anywhere,
                collate);
            detachedCriteria.Add(restriction);

            detachedCriteria.SetProjection(Projections.Property<DfValue>(x => x.Owner));

            return detachedCriteria;
        }

        [Transaction(ReadOnly = true)]
        public IList<DfValue> FindTargetGroupValue(Guid userid, Guid? itemid)
        {
            // The base subquery projects Owner, so the projection is cleared on the executable copy
            // and the root entities are returned.
            return (GetTargetGroupSubQuery(userid, itemid) as DetachedCriteria).GetExecutableCriteria(this.DoGetSession(true)).SetProjection((IProjection)null).SetResultTransformer(CriteriaSpecification.RootEntity).List<DfValue>();
        }

        [Transaction(ReadOnly = true)]
        public IList<Guid> GetTargetGroup(Guid userid, Guid itemid)
        {
            // itemid is not nullable here, so the subquery always takes the item filter and never
            // the Period branch; the Owner projection is set again before listing Guids.
            return (GetTargetGroupSubQuery(userid, itemid) as DetachedCriteria).GetExecutableCriteria(this.DoGetSession(true)).SetProjection(Projections.Property<DfValue>(x => x.Owner)).List<Guid>();
        }

        [Transaction(ReadOnly = true)]
        public IList<DfValue> FindValue(Guid? itemid = null, Guid? relatedobject = null, Guid? owner = null, DateTime? date = null)
        {
            // Despite the parameter names, owner filters User.Id and relatedobject filters the
            // Owner column; every filter is optional and all are combined with AND.
            var criteria = this.DoGetSession(true).CreateCriteria<DfValue>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            if (owner.HasValue)
            {
                criteria.Add(Restrictions.Where<DfValue>(x => x.User.Id == owner));
            }

            if (relatedobject.HasValue)
            {
                criteria.Add(Restrictions.Where<DfValue>(x => x.Owner == relatedobject));
            }

            // The DfItem join is always created as an inner join, so values without an item are
            // excluded even when itemid is null.
            var dfItemsCriteria = criteria.CreateCriteria("DfItem");
            if (itemid.HasValue)
            {
                dfItemsCriteria.Add(Restrictions.Where<DfItem>(x => x.Id == itemid));
            }

            if (date.HasValue)
            {
                // Inner join on Period: with a date, values of items without a period drop out,
                // and both bounds are inclusive.
                dfItemsCriteria.CreateCriteria("Period").Add(Restrictions.Where<Period>(x => x.DateFrom <= date.Value && x.DateTo >= date.Value));
            }

            return criteria.List<DfValue>();
        }

        [Transaction(ReadOnly = true)]
        public int GetParallelProfileCount(Guid itemid, Guid owner)
        {
            // Counts active values of this item and owner with Value "1" whose user is valid
            // today, with ValidFrom inclusive, ValidTo exclusive and null meaning open.
            var criteria = this.DoGetSession(true).CreateCriteria<DfValue>();
            criteria.AddActiveFlag();
            
            criteria.Add(Restrictions.Where<DfValue>(x => x.DfItem.Id == itemid));
            
            criteria.Add(Restrictions.Where<DfValue>(x => x.Owner == owner));
            criteria.Add(Restrictions.Eq("Value", "1"));
            
            var userCriteria = criteria.CreateCriteria("User");
            userCriteria.Add(Restrictions.Where<User>(x => (x.ValidFrom == null || x.ValidFrom <= DateTime.Today.ToUtcDate()) && (x.ValidTo == null || x.ValidTo > DateTime.Today.ToUtcDate())));

            criteria.SetProjection(Projections.RowCount());
            // RowCount yields an int, so the cast holds, and no match gives 0.
            return (int)criteria.UniqueResult();
        }

        [Transaction(ReadOnly = true)]
        public IList<DfValue> FindValueByValue(Guid? itemid, string value)
        {
            var criteria = this.DoGetSession(true).CreateCriteria<DfValue>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            // Inner join to DfItem even when itemid is null, so values without an item are never
            // returned.
            var itemCriteria = criteria.CreateCriteria("DfItem");
            if (itemid.HasValue)
            {
                itemCriteria.Add(Restrictions.Where<DfItem>(x => x.Id == itemid));
            }

            // The Value filter is exact and is skipped for an empty value, which then returns all
            // active values of the item.
            if (value.IsNotEmpty())
            {
                criteria.Add(Restrictions.Eq("Value", value));
            }

            return criteria.List<DfValue>();
        }

        [Transaction(ReadOnly = true)]
        public IList<InstitutionDto> FindByProfileValueHistory(Guid profileId, string profileValue, DateTime? from, DateTime? to)
        {   
            // The outer apply takes the next later change of the same owner and item as ValidTo,
            // so each history row lasts from its CHANGEDATE until that change, or is open-ended
            // for the latest row. Rows are kept where fn_AreDateRangesIntersecting returns 1 for
            // that range and @From, @To. Both sides of the LIKE are wrapped in bars with no added
            // wildcards, so profileValue must match the whole value unless it carries its own
            // wildcards. Distinct collapses one institution found through several rows.
            string sql = @"
            select distinct ID_0012, NAME_0012, ID_0011_ADDRESS, ADDLINE1_0011, CITY_0011, NAME_0023, ID_0023, KEY_0023, PRINTNAME_0011, IDNO2_0012
            from
			vw_T0065_DFVALUEHISTORY dfv
            outer apply (select top 1 dfvEnd.CHANGEDATE_0064 as ValidTo
	            from vw_T0065_DFVALUEHISTORY dfvEnd
	            where dfvEnd.ID_0001_OWNER = dfv.ID_0001_OWNER
		            and dfvEnd.ID_0061_DFITEM = dfv.ID_0061_DFITEM
		            and dfvEnd.CHANGEDATE_0064 > dfv.CHANGEDATE_0064
	            order by dfvEnd.CHANGEDATE_0064) dfvEnd
            join vw_T0012_INSTITUTION inst on dfv.ID_0001_OWNER = inst.ID_0012
            join vw_T0011_ADDRESS adr on adr.ID_0011 = inst.ID_0011_ADDRESS
            join vw_T0023_BEITYPE instType on instType.ID_0023 = inst.ID_0023_INSTTYPE

            where
	            (dfv.CHANGEDATE_0064 is null or dfvEnd.ValidTo is null or dfv.CHANGEDATE_0064 < dfvEnd.ValidTo)
                and adr.ACTIVE_0011 = 1
	            and dbo.fn_AreDateRangesIntersecting(dfv.CHANGEDATE_0064, dfvEnd.ValidTo, @From, @To)=1
                and dfv.ID_0061_DFITEM = @ProfileId
	            and '|' + dfv.VALUE_0064 + '|' like '|' + @ProfileValue + '|'";

            IList<Microsoft.Data.SqlClient.SqlParameter> parameters = new System.Collections.Generic.List<Microsoft.Data.SqlClient.SqlParameter>();
            parameters.Add(QueryHelper.CreateParameter("@ProfileId", SqlDbType.UniqueIdentifier, profileId));
            parameters.Add(QueryHelper.CreateParameter("@ProfileValue", SqlDbType.NVarChar, profileValue));
            // A missing or MinValue bound becomes the fixed early or late date built here, so the
            // SQL always gets two real bounds; e.g. from null and to set queries everything from
            // the early date up to to. SqlDbType.Date drops any time part.
            parameters.Add(QueryHelper.CreateParameter("@From", SqlDbType.Date, from.HasValue && from.Value != DateTime.MinValue ? from.Value : new DateTime(1970, 1, 1)));
            parameters.Add(QueryHelper.CreateParameter("@To", SqlDbType.Date, to.HasValue && to.Value != DateTime.MinValue ? to.Value : new DateTime(9999, 12, 31)));

            // Only the first table of the returned data set is read.
            var ds = QueryHelper.ExecuteNativeQuery(DoGetSession(true), sql, parameters);
            var result = new System.Collections.Generic.List<InstitutionDto>();
            // The direct casts need non-null names and type fields; IDNO2 may be null and becomes
            // an empty string, and a null address print name, line or city stays null.
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                var instDto = new InstitutionDto
                {
                    Id = (Guid)row["ID_0012"],
                    PrintName = (string)row["NAME_0012"],
                    Idno2 = row["IDNO2_0012"] is DBNull ? String.Empty : (string)row["IDNO2_0012"],
                    Address = new AddressDto
                    {
                        PrintName = row["PRINTNAME_0011"] as string,
                        Line1 = row["ADDLINE1_0011"] as string,
                        City = row["CITY_0011"] as string,
                    },
                    InstitutionType = new DramerexTypeDto
                    {
                        Name = (string)row["NAME_0023"],
                        Key = (string)row["KEY_0023"],
                        Id = (Guid)row["ID_0023"],
                    },
                };

                result.Add(instDto);
            }
            return result;
        }
    }
}
