/*
 * Builds NHibernate criteria, named queries and raw SQL that read active institutions, mostly
 * joined to their address. SearchInstitutionWithPaging turns the free text into search parts. It
 * lets BuildSearchInstitutionCriteria stack every filter onto one criteria object, optionally adds
 * tag filtering on the joined address, and hands the result to the inherited paging helper. The
 * builder ANDs independent restrictions: type, address state and geounit, one clause per search
 * part, target group, profile expressions, announcements and person workplace. Most extra
 * conditions are Id IN subqueries supplied by other DAOs or builders. The other members fetch by
 * id list, Ico, Vdl, Idno1 or named query, and GetMaxVdl reads the current maximum Vdl.
 */
using Welvolor.ExpressionTree;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.TOrder.Dao.Hibernate;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using NHibernate.Spatial.Criterion;
using Spring.Data.NHibernate.Generic.Support;
using Spring.Transaction.Interceptor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class InstitutionDao : HibernateDao<Institution>, IInstitutionDao
    {
        /// <summary>
        /// Read once per search part; when its InstitutionFullTextSearchDFValue is set, text
        /// matching also goes through a profile-value subquery, or only through it.
        /// </summary>
        public ISettingsProvider<DBSettings> DBSettings { get; set; }

        /// <summary>
        /// Must be set before any search that asks for announcement filtering; its output is cast
        /// to DetachedCriteria and used as an Id IN subquery.
        /// </summary>
        public IDetachedCriteriaBuilder MessagesSubQueryBuilder { get; set; }

        public virtual PagedDataDto<Institution> SearchInstitutionWithPaging(string name, IList<Guid> geounits, IList<Guid> types,
            PagingInfoDto pi, SortingInfoDto si, Guid userid, IList<DfValue> profiles, Guid? tgitemid,
            bool targetgroup = false, string collate = null, IDictionary<string, object> param = null, bool alsoDeactivatedAddresses = false,
            Guid? personId = null, bool searchInExtId = false, bool searchInCustCodes = false, List<Guid> filterByTags = null, InstitutionAnnouncementSearchDto instAnnouncements = null)
        {
            // Produces the list of search parts; the builder adds one separately ANDed clause for
            // each part.
            var searchtexts = QueryHelper.ParseSearchText(name);

            ICriteria criteria = DoGetSession(true).CreateCriteria<Institution>();
            BuildSearchInstitutionCriteria(geounits, types, userid, profiles, tgitemid, targetgroup, collate, 
                searchtexts, criteria, param, alsoDeactivatedAddresses, personId, searchInExtId, searchInCustCodes, 
                instAnnouncements);

            if (filterByTags != null)
            {
                // Reuses the "Address" alias made by the criteria builder; the tag check refers to
                // "Address.Id".
                criteria.Fetch(SelectMode.Fetch, "Address");
                criteria.AddressTagsExists("Address.Id", filterByTags);
            }

            // The same criteria, carrying every filter above, is passed for both reference
            // arguments of the inherited paging helper, together with the paging and sorting info.
            return GetPagedData(pi, si, ref criteria, ref criteria);
        }

        /// <summary>
        /// Exact-match lookup: Name must equal the given name, while types, street, city and
        /// geounits narrow the result only when given, since null or empty values skip them. Unlike
        /// the paged search, inactive addresses are always excluded.
        /// </summary>
        public virtual IEnumerable<Institution> SearchInstitution(string name, IList<Guid> types, string street, string city, IList<Guid> geoUnits)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<Institution>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            criteria.Add(Restrictions.Eq("Name", name));

            if (types != null && types.Count > 0)
            {
                criteria.Add(Restrictions.On<Institution>(x => x.InstitutionType.Id).IsIn(types.ToArray()));
            }
                        
            // CreateAlias defaults to an inner join, so institutions without an address never
            // match; the alias lets later restrictions name Address.* paths.
            var addressCriteria = criteria.CreateAlias("Address", "Address");
            addressCriteria.Add(Restrictions.Eq("Address.IsActive", true));

            if (!string.IsNullOrEmpty(street))
            {
                addressCriteria.Add(Restrictions.Eq("Address.Line1", street));
            }

            if (!string.IsNullOrEmpty(city))
            {
                addressCriteria.Add(Restrictions.Eq("Address.City", city));
            }

            if (geoUnits != null && geoUnits.Count > 0)
            {
                addressCriteria.Add(Restrictions.In("Address.GeoUnit.Id", geoUnits.ToArray()));
            }

            return addressCriteria.List<Institution>();
        }

        /// <summary>
        /// Properties that each search part is matched against anywhere in the text; Idno1 and
        /// Idno2 are added only when searchInExtId is set.
        /// </summary>
        private readonly string[] m_likeprops = new[] { "PrintName", "Address.Line1", "Address.City", "Address.Zip" };
        private readonly string[] m_instIdnos = new[] { "Idno1", "Idno2" };
        /// <summary>
        /// Adds restrictions to the caller's criteria. Each block below is a separate ANDed
        /// condition, so each supplied filter narrows the result further. Null or empty lists and
        /// unset options leave their filter out.
        /// </summary>
        protected void BuildSearchInstitutionCriteria(IList<Guid> geounits, IList<Guid> types, Guid userid, 
            IList<DfValue> profiles, Guid? tgitemid, bool targetgroup, string collate, IList<string> search, 
            ICriteria criteria, IDictionary<string, object> param = null, bool alsoDeactivatedAddresses = false,
            Guid? personId = null, bool searchInExtId = false, bool searchInCustCodes = false, InstitutionAnnouncementSearchDto instAnnouncements = null)
        {
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            if (types != null && types.Count > 0)
            {
                criteria.Add(Restrictions.On<Institution>(x => x.InstitutionType.Id).IsIn(types.ToArray()));
            }
                        
            var addressCriteria = criteria.CreateAlias("Address", "Address");
            if (!alsoDeactivatedAddresses)
            {
                addressCriteria.Add(Restrictions.Eq("Address.IsActive", true));
            }

            if (geounits != null && geounits.Count > 0)
            {
                addressCriteria.Add(Restrictions.In("Address.GeoUnit.Id", geounits.ToArray()));
            }

            // Each part becomes its own clause, so every part must match, and within a part the
            // alternatives are ORed with the | operator. Example: for parts "abc" and "12" with
            // searchInExtId set, "abc" must satisfy the Like over m_likeprops or the one over
            // m_instIdnos, and "12" must do the same.
            if (search != null)
            {
                foreach (string part in search)
                {
                    AbstractCriterion abstractCriterion = null;
                    if (searchInExtId)
                        abstractCriterion = QueryHelper.Like(m_likeprops, part, MatchMode.Anywhere, collate) | QueryHelper.Like(m_instIdnos, part, MatchMode.Anywhere, collate);
                    else
                        abstractCriterion = QueryHelper.Like(m_likeprops, part, MatchMode.Anywhere, collate);

                    if (searchInCustCodes)
                    {
                        // The part also matches when the institution Id falls in the customer-code
                        // subquery built for that part.
                        var subquery = DistributorInstitutionCodeDao.GetCustomerCodeSubQuery(part, collate);
                        abstractCriterion = abstractCriterion | Subqueries.PropertyIn("Id", subquery);
                    }


                    // With a full-text profile value configured, a profile subquery for this part
                    // is ORed with the text criterion. When SearchOnlyInFTDFValue is anything but
                    // false, the text criterion is dropped and only the subquery decides, so
                    // searchInExtId and searchInCustCodes have no effect for that part.
                    if (DBSettings.Settings.InstitutionFullTextSearchDFValue != null)
                    {
                        var fdetachedProfilesCriteria = DfValueDao.GetFullTextProfileSubQuery(DBSettings.Settings.InstitutionFullTextSearchDFValue.Value, part, collate);
                        if (DBSettings.Settings.SearchOnlyInFTDFValue == false)
                        {
                            addressCriteria.Add(abstractCriterion | Subqueries.PropertyIn("Id", fdetachedProfilesCriteria));
                        }
                        else
                        {
                            addressCriteria.Add(Subqueries.PropertyIn("Id", fdetachedProfilesCriteria));
                        }
                    }
                    else
                    {
                        addressCriteria.Add(abstractCriterion);
                    }
                }
            }

            // Applied only when targetgroup is true and tgitemid is given; either one alone adds
            // nothing.
            if (targetgroup && tgitemid != null)
            {
                var tgitemsCriteria =
                    DfValueDao.GetTargetGroupSubQuery(userid, tgitemid) as DetachedCriteria;
                criteria.Add(Subqueries.PropertyIn("Id", tgitemsCriteria));
            }            

            FlatNode parsedtree = null;
            // Under the key pfexpr the dictionary must hold a FlatNode or null, or the cast
            // throws; other keys are ignored here.
            if (param != null)
            {
                if (param.Keys.Contains("pfexpr"))
                {
                    parsedtree = (FlatNode)param["pfexpr"];
                }

            }

            // Runs when there is at least one profile or a non-empty parsed expression. Each
            // returned subquery becomes a separate IN restriction, so an institution must appear
            // in all of them.
            if ((profiles != null && profiles.Count > 0)  || (parsedtree != null && !DfFlatNodeVisitor.IsEmpty(parsedtree)))
            {
                var detachedProfilesCriteria =
                    DfValueDao.GetProfilesSubQuery(profiles, parsedtree);

                foreach (var c in detachedProfilesCriteria)
                {
                    criteria.Add(Subqueries.PropertyIn("Id", c));
                }
            }

            // A null dto or a false flag skips announcement filtering.
            if(instAnnouncements?.SearchInstitutionsByAnnouncements == true)
            {
                var detachedCriteria = (DetachedCriteria)MessagesSubQueryBuilder.BuildDetachedCriteria(instAnnouncements);
                criteria.Add(Subqueries.PropertyIn("Id", detachedCriteria));
            }

            // Keeps institutions found by the person's workplace subquery; the inverse of
            // alsoDeactivatedAddresses is passed as its second argument.
            if (personId.HasValue)
            {
                var subquery = WorkplaceDao
                    .GetPersonInInstitutionSubQuery(personId.Value, !alsoDeactivatedAddresses);
                criteria.Add(Subqueries.PropertyIn("Id", subquery));
            }
        }


        /// <summary>
        /// Binds the institution id to the mapped named query ChainProvider and returns its rows as
        /// institutions.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public IList<Institution> GetChainProvider(Guid institutionid)
        {
            var query = DoGetSession(true).
              GetNamedQuery("ChainProvider").
              SetParameter("institutionid", institutionid);

            return query.List<Institution>();
        }

        /// <summary>
        /// The address inner join always runs, so institutions without an address are left out even
        /// when no geounit or address id is given. A null id list means no id restriction.
        /// </summary>
        public IList<Institution> GetInstitutions(IEnumerable<Guid> institutionids, Guid? geounitid = null, Guid? addressId = null)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<Institution>();
            criteria.AddActiveFlag();

            ICriteria addressCriteria = criteria.CreateAlias("Address", "Address");

            if (geounitid != null)
            {
                addressCriteria.Add(Restrictions.Eq("Address.GeoUnit.Id", geounitid));
            }

            if (addressId != null)
            {
                addressCriteria.Add(Restrictions.Eq("Address.Id", addressId));
            }

            if (institutionids != null)
            {
                criteria.Add(Restrictions.In("Id", institutionids.ToArray()));
            }

            return criteria.List<Institution>();
        }

        /// <summary>
        /// Returns every active institution whose Ico equals the argument; the Address alias adds
        /// an inner join that drops institutions without an address.
        /// </summary>
        public IList<Institution> GetInstitutions(string ico)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<Institution>();
            criteria.AddActiveFlag();

            criteria.Add(Restrictions.Eq(Projections.Property("Ico"), ico));
            criteria.CreateAlias("Address", "Address");

            return criteria.List<Institution>();
        }

        /// <summary>
        /// The plain institution holds no counters per period and user, so this loads it by id;
        /// subclasses that read counters override it.
        /// </summary>
        public virtual Institution FindExt(Guid id, Guid periodid, Guid userid)
        {
            return Find(id);
        }

        /// <summary>
        /// UniqueResult returns null when nothing matches and throws when more than one active
        /// institution with an address shares the Vdl.
        /// </summary>
        public Institution Find(int vdl)
        {
            ICriteria criteria = DoGetSession(true).CreateCriteria<Institution>();
            criteria.AddActiveFlag();

            criteria.Add(Restrictions.Eq(Projections.Property("Vdl"), vdl));
            criteria.CreateAlias("Address", "Address");

            return criteria.UniqueResult<Institution>();
        }

        /// <summary>
        /// There is no address join here, so institutions without an address still match; each
        /// element of idno1s is an allowed Idno1 value.
        /// </summary>
        public IList<Institution> List(string[] idno1s)
        {
            ICriteria criteria = Session.CreateCriteria<Institution>();
            criteria.AddActiveFlag();

            criteria.Add(Restrictions.In(Projections.Property("Idno1"), idno1s));

            return criteria.List<Institution>();
        }

        /// <summary>
        /// Binds the three parameters to the named query and keys the rows by institution id;
        /// ToDictionary throws if the query yields the same institution twice.
        /// </summary>
        public Dictionary<Guid, string> GetInstitutionIdWithProfileValue(Guid ProfileId, Guid ProfileFilterId, string ProfileFilterValue)
        {
            var resuts = DoGetSession(true)
                .GetNamedQuery("GetInstitutionIdWithProfileValue")
                .SetParameter("profileId", ProfileId)
                .SetParameter("profileFilterId", ProfileFilterId)
                .SetParameter("profileFilterValue", ProfileFilterValue)
                .List<InstititionIdWithProfileValue>();

            return resuts.ToDictionary(v => v.InstitutionId, v => v.ProfileValue);
        }

        /// <summary>
        /// UPDLOCK with HOLDLOCK keeps the range locked until the transaction ends, so concurrent
        /// callers in transactions do not read the same maximum; with no rows, or only null Vdl
        /// values, the result is 0.
        /// </summary>
        [Transaction(ReadOnly = true)]
        public int GetMaxVdl()
        {
            var scalar = Session.CreateSQLQuery("SELECT MAX(VDL_0012) FROM dbo.T0012_INSTITUTION WITH (UPDLOCK, HOLDLOCK)").UniqueResult();
            // Convert.ToInt32 accepts the numeric type the driver returns and throws
            // OverflowException if the maximum exceeds the Int32 range.
            return scalar == null ? 0 : Convert.ToInt32(scalar);
        }
    }
}
