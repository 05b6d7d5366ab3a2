/*
 * Reads records that link a distributor to an institution under the customer code the distributor
 * uses for it, through NHibernate criteria, LINQ and raw SQL. Most methods start from a criteria
 * with the active-flag filter, add an equality filter only for each non-null argument, and can add
 * a validity filter on the date part of a given date. SetCriteria is the shared start for
 * GetDistribInstCode and the first GetList, and it adds newest-first ordering by Changedate.
 * FastLoadDto and FindByProfileValue skip mapping and fill objects from DataTable rows by column
 * name. GetCustomerCodeSubQuery builds a session-less subquery that returns institution ids.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service.Contract.Dto;
using Microsoft.Data.SqlClient;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using NHibernate.Transform;
using Spring.Data;
using Spring.Transaction;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static Dalnetix.Core.Dao.Hibernate.QueryHelper;

namespace Dalnetix.TOrder.Dao.Hibernate
{
    /// <summary>
    /// The class declares no fields; each method gets its session from DoGetSession(true),
    /// inherited from HibernateDao.
    /// </summary>
    public class DistributorInstitutionCodeDao : HibernateDao<DistributorInstitutionCode>, IDistributorInstitutionCodeDao
    {
        /// <summary>
        /// The id is always filtered and institutionId only when set; a null date skips the
        /// validity filter, so codes from any period are returned.
        /// </summary>
        public IList<string> GetDistribInstCode(Guid id, Guid? institutionId, DateTime? date = null)
        {
            var criteria = SetCriteria(id, institutionId);

            if (date != null)
            {
                // Only the calendar day reaches the validity filter, so the time of the call has
                // no effect.
                criteria.AddValidityFilter(date.Value.Date);
            }

            // The projection reduces each row to the CustomerCode column, which is why the list
            // below can be read as strings instead of entities.
            var projections = Projections.ProjectionList();
            projections.Add(Projections.Property("CustomerCode"));
            criteria.SetProjection(projections);
            // The projection yields plain strings, and repeated codes are dropped by value after
            // loading. The Changedate order from SetCriteria still applies.
            criteria.SetResultTransformer(new DistinctRootEntityResultTransformer());
            // LINQ Distinct keeps the first occurrence in newest-first order; rows A (newest), B,
            // A give [A, B].
            var data = criteria.List<string>().Distinct().ToList();

            return data;
        }

        /// <summary>
        /// Получает код дистрибьютора, с которым он работает с данным учреждением
        /// </summary>
        /// <param name="distributorId">id дистрибьютора</param>
        /// <param name="customerCode">код учреждения у дистрибьютора</param>
        /// <returns>код дистрибьютора (Distributor_Instit_Code.id)</returns>
        [Transaction(ReadOnly = true)]
        public DistributorInstitutionCode GetDistribInstitution(Guid distributorId, string customerCode, DateTime date)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<DistributorInstitutionCode>();
            // DateTime.MinValue means "no date": then neither the active flag nor the validity
            // filter is added, so inactive or expired records can match as well.
            if (date != DateTime.MinValue)
            {
                criteria.AddActiveFlag().AddValidityFilter(date.Date);
            }
            criteria.Add(Restrictions.Where<DistributorInstitutionCode>(x => x.Approved)); // Помимо <see cref="HibernateDao.AddFilterDates(ICriteria, DateTime, bool)"/> ставим запрос на чистоту
            criteria.Add(Restrictions.Eq("Distributor.Id", distributorId));
            criteria.Add(Restrictions.Eq("CustomerCode", customerCode));

            // Только первую запись, берём первую попавшуюся
            return criteria.List<DistributorInstitutionCode>().FirstOrDefault();
        }

        /// <summary>
        /// Builds a display DTO from two native view queries, one for the institution joined to its
        /// address and one for the distributor. DIC, DIC.Institution and DIC.Distributor are
        /// dereferenced to build the queries, so all three must be set.
        /// </summary>
        public DistribInstCodeDto FastLoadDto(DistributorInstitutionCode DIC)
        {
            // Быстрая загрузка учреждения и адреса
            var session = DoGetSession(true);
            var query = "select * from vw_T0012_INSTITUTION inst join vw_T0011_ADDRESS addr on addr.ID_0011 = inst.ID_0011_ADDRESS where inst.ID_0012 = '{0}'";
            // Tables[0] holds the joined institution and address columns, looked up below by
            // column name.
            var dt = QueryHelper.ExecuteNativeQuery(session, string.Format(query, DIC.Institution.Id.ToString())).Tables[0];
            var sessionDistib = DoGetSession(true);
            var queryDist = "select * from vw_T5010_DISTRIBUTOR where ID_5010 = '{0}'";
            var dtDist = QueryHelper.ExecuteNativeQuery(sessionDistib, string.Format(queryDist, DIC.Distributor.Id.ToString())).Tables[0];
            var DistribInstCodeDto = new DistribInstCodeDto()
            {
                Id = DIC.Id,
                InstitutionId = DIC.Institution != null ? DIC.Institution.Id : new Guid(),
                DistributorId = DIC.Distributor.Id,
                Code = DIC.CustomerCode,
                IdNo = DIC.IdNo1
            };
            // The distributor name is filled only inside this block, so without an institution the
            // DTO carries only ids, code and IdNo.
            if (DIC.Institution != null)
            {
                DistribInstCodeDto.Institution = new InstitutionDto();
                DistribInstCodeDto.Institution.Address = new AddressDto();
                foreach (DataRow dr in dt.Rows)
                {
                    // Rows are checked against the id again, and only matching ones are copied; if
                    // several rows match, later rows overwrite earlier values.
                    if (DistribInstCodeDto.InstitutionId == (Guid)dr["ID_0012"])
                    {
                        foreach (DataColumn dc in dt.Columns)
                        {
                            // DBNull columns are skipped, so the DTO property keeps its default,
                            // null for strings.
                            if (dr[dc] != DBNull.Value)
                            {
                                // Only these four columns are copied; all other view columns are
                                // ignored.
                                switch (dc.ColumnName)
                                {
                                    case "ID_0012":
                                        DistribInstCodeDto.Institution.Id = (Guid)dr[dc];
                                        break;
                                    case "NAME_0012":
                                        DistribInstCodeDto.Institution.Name = (string)dr[dc];
                                        break;
                                    case "ADDLINE1_0011":
                                        DistribInstCodeDto.Institution.Address.Line1 = (string)dr[dc];
                                        break;
                                    case "CITY_0011":
                                        DistribInstCodeDto.Institution.Address.City = (string)dr[dc];
                                        break;
                                }
                            }
                        }
                    }
                }

                foreach (DataRow dr in dtDist.Rows)
                {
                    // The distributor row is matched and copied the same way, taking only
                    // NAME_5010.
                    if (DistribInstCodeDto.DistributorId == (Guid)dr["ID_5010"])
                    {
                        foreach (DataColumn dc in dtDist.Columns)
                        {
                            if (dr[dc] != DBNull.Value)
                            {
                                if (dc.ColumnName == "NAME_5010")
                                {
                                    DistribInstCodeDto.DistributorName = (string)dr[dc];
                                }
                            }
                        }
                    }
                }
            }
            return DistribInstCodeDto;
        }

        /// <summary>
        /// Производит поиск учреждений: по id дистрибьютора, а также по части кода/ИИН
        /// </summary>
        /// <param name="distributorId">id дистрибьютора (обязательный параметр)</param>
        /// <param name="customerCodePart">часть кода/ИИН</param>
        /// <returns>Коллекция учреждений (IEnumerable DistributorInstitutionCode)</returns>
        [Transaction(ReadOnly = true)]
        public IEnumerable<DistributorInstitutionCode> FindDistribInstitution(Guid? distributorId, string customerCodePart, DateTime date, IEnumerable<Guid> geoUnits = null, string collate = null, string ico = null, bool approvedOnly = true)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<DistributorInstitutionCode>();
            // Unlike GetDistribInstitution, the active flag and validity filter are always applied
            // here, so DateTime.MinValue gets no special handling.
            criteria.AddActiveFlag().AddValidityFilter(date.Date);
            if (approvedOnly)
            {
                criteria.Add(Restrictions.Where<DistributorInstitutionCode>(x => x.Approved)); // Помимо <see cref="HibernateDao.AddFilterDates(ICriteria, DateTime, bool)"/> ставим запрос на чистоту
            }

            if (distributorId != null)
            {
                criteria.Add(Restrictions.Eq("Distributor.Id", distributorId.Value));
            }
            // CreateAlias uses an inner join by default, so records without an institution, or
            // whose institution has no address, are dropped from the results.
            criteria.CreateAlias("Institution", "Institution");
            // CreateAlias returns the root criteria, so a restriction added through addressAlias
            // applies to the whole query.
            var addressAlias = criteria.CreateAlias("Institution.Address", "Address");
            // A null geoUnits means no geographic filter.
            if (geoUnits != null)
            {
                addressAlias.Add(Restrictions.In("Address.GeoUnit.Id", geoUnits.ToArray()));
            }
            if (!string.IsNullOrEmpty(customerCodePart))
            {
                // The Institution.Name and Address.* paths resolve only because of the aliases
                // above; collate is passed on unchanged to QueryHelper.Like.
                criteria.Add(QueryHelper.Like(new List<string>() { "CustomerCode", "Institution.Name", "Address.Line1", "Address.City" }, customerCodePart, MatchMode.Anywhere, collate));
            }
            if (!string.IsNullOrEmpty(ico))
            {
                // The ico value is matched on the institution's Ico with the same anywhere mode,
                // but without a collation.
                criteria.Add(QueryHelper.Like(new List<string>() { "Institution.Ico" }, ico, MatchMode.Anywhere, null));
            }

            return criteria.List<DistributorInstitutionCode>();
        }

        /// <summary>
        /// Each non-null argument adds an exact match; an empty string still counts as a value
        /// here, unlike the IsNullOrEmpty checks in FindDistribInstitution.
        /// </summary>
        public IList<DistributorInstitutionCode> GetList(Guid? distributorId, Guid? institutionId, string customerCode = null, DateTime? date = null, string idno1 = null)
        {
            var criteria = SetCriteria(distributorId, institutionId);

            if (date != null)
            {
                criteria.AddValidityFilter(date.Value.Date);
            }

            if (customerCode != null)
            {
                criteria.Add(Restrictions.Eq(Projections.Property("CustomerCode"), customerCode));
            }

            if (idno1 != null)
            {
                criteria.Add(Restrictions.Eq(Projections.Property("IdNo1"), idno1));
            }

            var data = criteria.List<DistributorInstitutionCode>();

            return data;
        }

        /// <summary>
        /// No order is applied here, unlike with SetCriteria, and institutions must be non-null
        /// because Any() is called on it.
        /// </summary>
        public IList<DistributorInstitutionCode> GetListForInstitutions(Guid? distributorId, List<Guid> institutions, DateTime? date = null)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<DistributorInstitutionCode>();
            criteria.AddActiveFlag();

            if (distributorId != null)
            {
                criteria.Add(Restrictions.Eq("Distributor.Id", distributorId.Value));
            }
            // An empty list adds no institution filter, so all records of the distributor come
            // back rather than none.
            if (institutions.Any())
            {
                criteria.Add(Restrictions.In("Institution.Id", institutions));
            }

            if (date != null)
            {
                criteria.AddValidityFilter(date.Value.Date);
            }

            var data = criteria.List<DistributorInstitutionCode>();

            return data;
        }

        [Transaction(ReadOnly = true)]
        public IList<DistributorInstitutionCode> GetList(
            Guid? distributorId,
            string institutionIdentifier,
            bool onlyApproved = false)
        {
            // Fetch and ThenFetch load the distributor, the institution and its address in the
            // same query; the ordering stays in place when Where clauses are added afterwards.
            IQueryable<DistributorInstitutionCode> result = DoGetSession(true).Query<DistributorInstitutionCode>()
                .AddActiveFlag()
                .Fetch(c => c.Distributor)
                .Fetch(c => c.Institution)
                .ThenFetch(i => i.Address)
                .OrderByDescending(c => c.Changedate);

            if (distributorId != null)
            {
                result = result.Where(c => c.Distributor.Id == distributorId.Value);
            }

            if (!string.IsNullOrEmpty(institutionIdentifier))
            {
                // Each space-separated word becomes its own Where, so every word must occur and
                // each may occur in any of the four fields. For "Main Oslo", a row needs "Main" in
                // one field and "Oslo" in one field.
                var searchDataArr = institutionIdentifier.Split(' ');
                foreach (var searchval in searchDataArr)
                {
                    // Since C# 5 each foreach iteration has its own searchval, so each Where keeps
                    // its own word. The institution is matched on SortName here, whereas
                    // FindDistribInstitution uses Name.
                    result = result.Where(c => c.CustomerCode.Contains(searchval) ||
                                               c.Institution.SortName.Contains(searchval) ||
                                               c.Institution.Address.Line1.Contains(searchval) ||
                                               c.Institution.Address.City.Contains(searchval));
                }
            }

            if (onlyApproved)
            {
                result = result.Where(c => c.Approved);
            }

            // The query runs against the database only here, when ToList enumerates it.
            return result.ToList();
        }

        private ICriteria SetCriteria(Guid? distributorId, Guid? institutionId)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<DistributorInstitutionCode>();
            criteria.AddActiveFlag();

            if (distributorId != null)
            {
                criteria.Add(Restrictions.Eq("Distributor.Id", distributorId.Value));
            }

            if (institutionId != null)
            {
                criteria.Add(Restrictions.Eq("Institution.Id", institutionId.Value));
            }

            // The newest-first order matters to callers such as GetDistribInstCode, whose Distinct
            // keeps the order of first occurrence.
            criteria.AddOrder(Order.Desc("Changedate"));

            return criteria;
        }

        /// <summary>
        /// Returns approved codes whose institution has a history value for the profile item
        /// profileId that matches profileValue, each with a validity period clipped to when both
        /// the code and that value were in force. For a code valid from day 1 with no end, and a
        /// value set on day 5 and changed on day 20, the period is day 5 to day 20. That period
        /// must overlap from–to.
        /// </summary>
        public List<DistributorInstitutionCode> FindByProfileValue(Guid? distributorId, Guid profileId, string profileValue, DateTime? from, DateTime? to)
        {
            // dfvEnd takes the next change of the same item for the same owner, which ends this
            // value's period. x then takes the later start and the earlier end of the two periods.
            // The pipes wrap both sides alike, so a profileValue with no LIKE wildcards must equal
            // the whole stored value. Distinct rows can still repeat a code with different
            // periods.
            var query =
                @"select distinct dic.ID_5011, dic.ID_5010_DISTRIBUTOR, dic.ID_0012_INSTITUTION, dic.CUSTOMER_CODE_5011, x.ValidFrom, x.ValidTo, NAME_0012, ID_0011_ADDRESS, ADDLINE1_0011, CITY_0011, NAME_0023, ID_0023, KEY_0023, PRINTNAME_0011
            from vw_T5011_DISTRIB_INST_CODE dic
            join vw_T0065_DFVALUEHISTORY dfv on dfv.ID_0001_OWNER = dic.ID_0012_INSTITUTION
            outer apply (select top 1 dfvEnd.CHANGEDATE_0064 as ValidTo
	            from vw_T0065_DFVALUEHISTORY dfvEnd
	            where dfvEnd.ID_0001_OWNER = dic.ID_0012_INSTITUTION
		            and dfvEnd.ID_0061_DFITEM = dfv.ID_0061_DFITEM
		            and dfvEnd.CHANGEDATE_0064 > dfv.CHANGEDATE_0064
	            order by dfvEnd.CHANGEDATE_0064) dfvEnd
            cross apply (select cast(case when dfv.CHANGEDATE_0064 > isnull(dic.VALIDFROM_5011, '1970-1-1') then dfv.CHANGEDATE_0064 else dic.VALIDFROM_5011 end as date) as ValidFrom,
	            cast(case when isnull(dfvEnd.ValidTo, '9999-12-31') > isnull(dic.VALIDTO_5011, '9999-12-31') then dic.VALIDTO_5011 else dfvEnd.ValidTo end as date) as ValidTo
	            ) x
            join vw_T0012_INSTITUTION inst on dfv.ID_0001_OWNER = inst.ID_0012
            join vw_T0011_ADDRESS adr on adr.ID_0011 = inst.ID_0011_ADDRESS
            join vw_T0023_BEITYPE instType on instType.ID_0023 = inst.ID_0023_INSTTYPE

            where dic.APPROVED_5011 = 1
	            and dbo.fn_AreDateRangesIntersecting(dic.VALIDFROM_5011, dic.VALIDTO_5011, dfv.CHANGEDATE_0064, dfvEnd.ValidTo)=1
	            and (x.ValidFrom is null or x.ValidTo is null or x.ValidFrom < x.ValidTo)
	            and dbo.fn_AreDateRangesIntersecting(x.ValidFrom, x.ValidTo, @From, @To)=1
                " + (distributorId != null ? @"
                and(@DistributorId is null or dic.ID_5010_DISTRIBUTOR = @DistributorId)" : "") +
            @"
                and dfv.ID_0061_DFITEM = @ProfileId
	            and '|' + dfv.VALUE_0064 + '|' like '|' + @ProfileValue + '|'";

            // @DistributorId is always sent, with Guid.Empty as fallback, but the SQL reads it
            // only when the distributor condition was appended.
            var sqlParameters = new List<SqlParameter>
            {
                CreateParameter("@DistributorId", SqlDbType.UniqueIdentifier, distributorId ?? Guid.Empty),
                CreateParameter("@ProfileId", SqlDbType.UniqueIdentifier, profileId),
                CreateParameter("@ProfileValue", SqlDbType.NVarChar, profileValue),
                CreateParameter("@From", SqlDbType.Date, from != null && from.Value != DateTime.MinValue ? from.Value : new DateTime(1970, 1, 1)),
                CreateParameter("@To", SqlDbType.Date, to != null && to.Value != DateTime.MinValue ? to.Value : new DateTime(9999, 12, 31)),
            };

            var dataset = QueryHelper.ExecuteNativeQuery(DoGetSession(true), query, sqlParameters);
            var result = new List<DistributorInstitutionCode>();
            foreach (DataRow row in dataset.Tables[0].Rows)
            {
                // Distributor and Institution are built as id-only objects; only the fields set
                // below are filled, not loaded entities.
                var code = new DistributorInstitutionCode
                {
                    Id = (Guid)row["ID_5011"],
                    CustomerCode = (string)row["CUSTOMER_CODE_5011"],
                    ValidFrom = row["ValidFrom"] is DBNull ? null : (DateTime?)row["ValidFrom"],
                    ValidTo = row["ValidTo"] is DBNull ? null : (DateTime?)row["ValidTo"],
                    Distributor = row["ID_5010_DISTRIBUTOR"] is DBNull ? null : new Distributor((Guid)row["ID_5010_DISTRIBUTOR"]),
                    Institution = row["ID_0012_INSTITUTION"] is DBNull ? null : new Institution((Guid)row["ID_0012_INSTITUTION"]),
                };

                if (code.Institution != null)
                {
                    code.Institution.Name = (string)row["NAME_0012"];
                    if (!(row["ID_0011_ADDRESS"] is DBNull))
                    {
                        code.Institution.Address = new Address { Id = (Guid)row["ID_0011_ADDRESS"] };
                        code.Institution.Address.PrintName = row["PRINTNAME_0011"] as string;
                        code.Institution.Address.Line1 = row["ADDLINE1_0011"] as string;
                        code.Institution.Address.City = row["CITY_0011"] as string;
                        // The address type is left as an empty DramerexType because the query does not
                        // select it.
                        code.Institution.Address.AddressType = new DramerexType();
                    }
                    // The institution type comes from an inner join in the SQL, and all three of
                    // its fields are taken from the same row.
                    if (!(row["ID_0023"] is DBNull))
                    {
                        code.Institution.InstitutionType = new DramerexType { Name = (string)row["NAME_0023"], Id = (Guid)row["ID_0023"], Key = (string)row["KEY_0023"] };
                    }
                }

                result.Add(code);
            }

            return result;
        }

        /// <summary>
        /// Builds a detached criteria with no session that returns the ids of institutions with an
        /// active record whose customer code contains searchValue. A null searchValue is passed to
        /// Like as "".
        /// </summary>
        public static DetachedCriteria GetCustomerCodeSubQuery(string searchValue, string collate)
        {
            var detachedCriteria = DetachedCriteria.For<DistributorInstitutionCode>();
            detachedCriteria.AddActiveFlag();
            detachedCriteria.AddValidityFilter(null, false);

            // The column is named directly through an SQL projection; Like receives this
            // projection, searchValue and the collate argument.
            var where = Like(Projections.SqlProjection("CUSTOMER_CODE_5011 as custCode", new[] { "custCode" }, new[] { NHibernateUtil.String }),
                    searchValue ?? "", MatchMode.Anywhere, collate);
            detachedCriteria.Add(where);
            // Projects the institution id, so the result is a set of ids rather than entities.
            detachedCriteria.SetProjection(Projections.Property<DistributorInstitutionCode>(x => x.Institution.Id));

            return detachedCriteria;
        }
    }
}
