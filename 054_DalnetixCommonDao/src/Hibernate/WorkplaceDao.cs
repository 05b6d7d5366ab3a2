/*
 * Runs NHibernate Criteria queries that find active Workplace rows, which link a person to an
 * institution, an address and specialisations. Most public methods build a root criteria on
 * Workplace, join Person, Institution, Address and sometimes InstUnit or Spec1, and add
 * restrictions from the caller's arguments. They then either list the rows or pass the criteria to
 * GetPagedData. The person search puts most of its filtering in BuildSearchPersonCriteria and uses
 * a correlated NOT EXISTS subquery so each person keeps a single workplace. That subquery refers
 * to the outer alias "Workplace", so callers must create the root criteria under exactly that
 * alias.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.ExpressionTree;
using FluentNHibernate.Conventions.Instances;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.TerritoryManagement.Contract.Settings;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class WorkplaceDao : HibernateDao<Workplace>, IWorkplaceDao
    {
        /// <summary>
        /// Read on every search term in BuildSearchPersonCriteria to decide whether the person
        /// full-text profile subquery takes part in the match.
        /// </summary>
        public ISettingsProvider<DBSettings> DBSettings { get; set; }

        /// <summary>
        /// Turns a CustomerAnnouncementSearchDto into a detached subquery of person ids; used only
        /// when the caller asks for persons with announcements.
        /// </summary>
        public IDetachedCriteriaBuilder MessagesSubQueryBuilder { get; set; }

        /// <summary>
        /// Creates the root criteria under the alias "Workplace", which the primary-workplace
        /// subquery correlates against. The builder returns the Person sub-criteria, and both
        /// criteria go to GetPagedData.
        /// </summary>
        public virtual PagedDataDto<
            Workplace> SearchPersonWithPaging(string name,
                                                 IList<Guid> geounits,
                                                 IList<Guid> types,
                                                 IList<Guid> specs,
                                                 PagingInfoDto pi,
                                                 SortingInfoDto si,
                                                 Guid userid,
                                                 Guid? tgitemid,
                                                 IList<DfValue> profiles,
                                                 bool targetgroup = false,
                                                 string collate = null,
                                                 bool activeadronly = true,
                                                 string phone = null,
                                                 string birthNumber = null,
                                                 bool searchTextInSpec = true,
                                                 string ico = null,
                                                 string gender = "",
                                                 bool withbirthnumberonly = false,
                                                 bool primaryonly = true,
                                                 IDictionary<string, object> param = null,
                                                 Guid? institutionid = null,
                                                 Guid? personId = null,
                                                 bool searchInInstExtId = false,
                                                 List<Guid> filterByTags = null,
            CustomerAnnouncementSearchDto personAnnouncements = null,
                                                 SearchSettings searchSettings = null)
        {
            // The parsed terms are passed on as a list and each one is applied on its own later; a
            // null result skips text matching entirely.
            var search = QueryHelper.ParseSearchText(name);
            var criteria = DoGetSession().CreateCriteria<Workplace>("Workplace");
            var subcriteria = BuildSearchPersonCriteria(geounits, types, specs, userid, tgitemid, profiles, targetgroup, collate, activeadronly, phone, birthNumber, searchTextInSpec, ico, gender, search, withbirthnumberonly, primaryonly, criteria,param, institutionid, personId, searchInInstExtId, personAnnouncements,searchSettings);

            // Tag filtering reuses the "Address" alias created by the search criteria and fetches
            // it eagerly.
            if (filterByTags != null && (filterByTags.Any()))
            {
                criteria.Fetch(SelectMode.Fetch, "Address");
                criteria.AddressTagsExists("Address.Id",filterByTags);
            }

            return GetPagedData(pi,si , ref criteria,ref subcriteria);
        }

        /// <summary>
        /// Adds every filter to the caller's root criteria and its joins, and returns the Person
        /// sub-criteria rather than the root. Filters on the root and on the Person sub-criteria
        /// all combine with AND.
        /// </summary>
        protected ICriteria BuildSearchPersonCriteria(IList<Guid> geounits,
            IList<Guid> types,
            IList<Guid> specs,
            Guid userid,
            Guid? tgitemid,
            IList<DfValue> profiles,
            bool targetgroup,
            string collate,
            bool activeadronly,
            string phone,
            string birthNumber,
            bool searchTextInSpec,
            string ico,
            string gender,
            IList<string> search,
            bool withbirthnumberonly,
            bool primaryonly,
            ICriteria criteria,
            IDictionary<string, object> param = null,
            Guid? institutionid = null,
            Guid? personId = null,
            bool searchInInstExtId = false,
            CustomerAnnouncementSearchDto personAnnouncements = null,
            SearchSettings searchSettings = null)
        {
            // Only active workplaces whose person is also active (see the Person sub-criteria
            // below) are returned.
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.CreateAlias("Person", "Person");
            // The Institution alias is needed whenever a later step refers to "Institution."
            // properties: the institution id filter, the external-id search and the
            // institution-name search all do.
            if ((institutionid.HasValue || searchInInstExtId || searchSettings?.SecAddListRowForPersons?.Equals("InstitutionName", StringComparison.InvariantCultureIgnoreCase) == true))
            {
                criteria.CreateAlias("Institution", "Institution");
            }
            // Spec1 is joined as a left outer join whenever a later step refers to "Spec1."
            // properties: the spec filter or the text search through m_whlikeprops. Workplaces
            // without Spec1 therefore still match the other criteria.
            if ((specs != null && specs.Count > 0) || (searchTextInSpec && search != null))
            {
                criteria.CreateAlias("Spec1", "Spec1",JoinType.LeftOuterJoin);
            }

            var presoncriteria=criteria.GetCriteriaByAlias("Person");
            presoncriteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            if (personId.HasValue)
                presoncriteria.Add(Restrictions.Eq("Id", personId.Value));
            // Keeps a workplace only when no other qualifying workplace of the same person ranks
            // above it, so each person appears once. The subquery applies the same geounit and
            // address-activity filters, so the ranking is only among workplaces that pass them.
            if (primaryonly)
            {
                var subcriteria = GetPrimarySubQuery2(geounits,activeadronly);
                criteria.Add(Subqueries.NotExists(subcriteria));
            }

            if (institutionid.HasValue)
            {
                // Filters through the Institution alias created above.
                criteria.Add(Restrictions.Eq("Institution.Id", institutionid.Value));
            }

            // An empty or null types list adds no restriction, so every person type is allowed.
            if (types != null && types.Count > 0)presoncriteria.Add(Restrictions.On<Person>(x => x.PersonType.Id).IsIn(types.ToArray()));
                
            // A person with no gender recorded still matches any requested gender; only a
            // different stored value excludes the row.
            if(!string.IsNullOrEmpty(gender))presoncriteria.Add(Restrictions.Where<Person>(x=>x.Gender==null || x.Gender==gender));

            // Both null and empty birth numbers are excluded.
            if (withbirthnumberonly)
                    presoncriteria.Add(Restrictions.Where<Person>(x => x.BirthNumber != null && x.BirthNumber != ""));

            // CreateAlias returns the criteria it was called on, so addresscriteria is the root
            // criteria and everything added through it filters the whole query.
            var addresscriteria = criteria.CreateAlias("Address", "Address");
                if (geounits != null && geounits.Count > 0) addresscriteria.Add(Restrictions.In("Address.GeoUnit.Id", geounits.ToArray()));
                // The address activity must equal activeadronly exactly, so passing false returns
                // only inactive addresses rather than all of them.
                addresscriteria.Add(Restrictions.Eq("Address.IsActive", activeadronly));
               
                 // The left outer join keeps workplaces without an institution unit in the result.
                 criteria.CreateCriteria("InstUnit", "InstUnit", JoinType.LeftOuterJoin);
            if (search != null)
            {
                // Each search term adds its own restriction, so every term must match somewhere.
                // For example, two terms "novak" and "brno" need one property containing "novak"
                // and one containing "brno", not necessarily the same property.
                foreach (var by in search)
                {
                    AbstractCriterion nameornote = null;
                    // The term can match the person and address properties in m_likeprops, and
                    // optionally Spec1.Name when searching in specs.
                    if (searchTextInSpec)
                    {
                        nameornote = Restrictions.Or(
                            QueryHelper.Like(m_likeprops, by, MatchMode.Anywhere, collate),
                            QueryHelper.Like(m_whlikeprops, by, MatchMode.Anywhere, collate));
                    }
                    else
                    {
                        nameornote = QueryHelper.Like(m_likeprops, by, MatchMode.Anywhere, collate);
                    }

                    // Extends the match to the institution identifiers; this relies on the
                    // Institution alias created above.
                    if (searchInInstExtId)
                    {
                        nameornote |= QueryHelper.Like(m_instIdnos, by, MatchMode.Anywhere, collate);
                    }

                    // The same setting that created the Institution alias also lets the term match
                    // the institution name.
                    if ((searchSettings?.SecAddListRowForPersons?.Equals("InstitutionName", StringComparison.InvariantCultureIgnoreCase) == true))
                    {
                        nameornote |= QueryHelper.Like(m_instlikeprops, by, MatchMode.Anywhere, collate);
                    }

                    // With a full-text profile value set, a term also matches persons returned by
                    // the full-text subquery. When SearchOnlyInFTDFValue is set, the subquery
                    // becomes the only way to match, and the name, address, spec and institution
                    // conditions built above are not used.
                    if (DBSettings.Settings.PersonFullTextSearchDFValue != null)
                    {
                        var ftprofilecriteria = DfValueDao.GetFullTextProfileSubQuery(DBSettings.Settings.PersonFullTextSearchDFValue.Value, by, collate);
                        if (!DBSettings.Settings.SearchOnlyInFTDFValue)
                        {
                            addresscriteria.Add(nameornote | Subqueries.PropertyIn("Person.Id", ftprofilecriteria));
                        }
                        else
                        {
                            addresscriteria.Add(Subqueries.PropertyIn("Person.Id", ftprofilecriteria));
                        }
                    }
                    else
                    {
                        addresscriteria.Add(nameornote);
                    }
                }
            }


            // A phone value matches when it appears anywhere in any one of the five phone columns
            // of the address.
            if (!string.IsNullOrWhiteSpace(phone))
            {
                criteria.Add(QueryHelper.Like(new[]
                {
                    "Address.PhoneCell",
                    "Address.PhoneHome",
                    "Address.PhoneWork1",
                    "Address.PhoneWork2",
                    "Address.PhoneWork3"
                }, phone, MatchMode.Anywhere));
            }

            // Birth number and ico must match exactly, unlike the text search, which matches
            // substrings.
            if (!string.IsNullOrWhiteSpace(birthNumber))
            {
                presoncriteria.Add(Restrictions.Where<Person>(x => x.BirthNumber == birthNumber));
            }
            if (!string.IsNullOrWhiteSpace(ico))
            {
                presoncriteria.Add(Restrictions.Where<Person>(x => x.Ico == ico));
            }

            // Limits persons to the ids returned by the target-group subquery for the given user
            // and optional target-group item.
            if (targetgroup)
            {
                var subquery = DfValueDao.GetTargetGroupSubQuery(userid, tgitemid) as DetachedCriteria;
                presoncriteria.Add(Subqueries.PropertyIn("Id", subquery));
            }

            // A profile expression can arrive in the param dictionary under the key "pfexpr"; a
            // value stored there must be a FlatNode or the cast throws.
            FlatNode profileExpression = null;
            if (param != null && param.Keys.Contains("pfexpr"))
                profileExpression = (FlatNode)param["pfexpr"];
            // Runs when either explicit profile values or a non-empty profile expression are
            // given. Each returned subquery is added separately, so a person must appear in all of
            // them.
            if ((profiles != null && profiles.Count > 0) || (profileExpression != null && !DfFlatNodeVisitor.IsEmpty(profileExpression)))
            {
                foreach (var k in DfValueDao.GetProfilesSubQuery(profiles, profileExpression))
                {
                    presoncriteria.Add(Subqueries.PropertyIn("Id", k));
                }
            }
            // A workplace matches when any of its three specialisations is in the list. For
            // example, with specs {A}, a workplace with Spec1 = B and Spec3 = A is kept.
            if (specs != null && specs.Count > 0)
            {
                var spec1 = Restrictions.On<Workplace>(x => x.Spec1.Id).IsIn(specs.ToArray());
                var spec2 = Restrictions.On<Workplace>(x => x.Spec2.Id).IsIn(specs.ToArray());
                var spec3 = Restrictions.On<Workplace>(x => x.Spec3.Id).IsIn(specs.ToArray());
                var specsrestriction = spec1 || spec2 || spec3;
                criteria.Add(specsrestriction);
            }
            // The null-conditional check makes a missing DTO behave like a search without
            // announcements.
            if (personAnnouncements?.SearchWithAnnouncements == true)
            {
                var annSubQuery = MessagesSubQueryBuilder.BuildDetachedCriteria(personAnnouncements);
                
                presoncriteria.Add(Subqueries.PropertyIn("Id", annSubQuery));
            }

            return presoncriteria;
        }

        /// <summary>
        /// Lists workplaces either of one institution or of one person, depending on which id is
        /// given. The institution id wins when both are set, and with neither the method returns
        /// null without querying.
        /// </summary>
        public PagedDataDto<Workplace> SearchWorkplaceWithPaging(Guid? institutionid,
                                                                  Guid? personid,
                                                                  PagingInfoDto pi,
                                                                  SortingInfoDto si,
                                                                  Guid userid,
                                                                  IList<Guid> geounits,
            IList<Guid> types,
            bool activeadronly = true)
        {
            var criteria = DoGetSession().CreateCriteria<Workplace>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            var institutioncriteria = criteria.CreateCriteria("Institution");
            var subcriteria = criteria.CreateCriteria("Person");

            // CreateAlias returns the root criteria, so the geounit and address-activity filters
            // apply to the whole query.
            var addresscriteria = criteria.CreateAlias("Address", "Address");
            if (geounits != null && geounits.Count > 0)
                addresscriteria.Add(Restrictions.In("Address.GeoUnit.Id", geounits.ToArray()));
            addresscriteria.Add(Restrictions.Eq("Address.IsActive", activeadronly));

            if (institutionid.HasValue)
            {
                // When listing an institution's workplaces, types filters the person type; when
                // listing a person's workplaces (below), the same list filters the institution
                // type instead.
                if (types != null && types.Count > 0)
                    subcriteria.Add(
                        Restrictions.On<Person>(x => x.PersonType.Id).IsIn(types.ToArray()));

                institutioncriteria.Add(Restrictions.Where<Institution>(x => x.Id == institutionid));
            }
            else if (personid.HasValue)
            {
                if (types != null && types.Count > 0)
                    institutioncriteria.Add(
                        Restrictions.On<Institution>(x => x.InstitutionType.Id).IsIn(types.ToArray()));

                subcriteria.Add(Restrictions.Where<Institution>(x => x.Id == personid));
            }
            else
            {
                return null;
            }

            // The root criteria is passed for both arguments, unlike the person search, which
            // passes the Person sub-criteria as the second one.
            return GetPagedData(pi, si, ref criteria, ref criteria);
        }

        /// <summary>
        /// Returns the active workplaces that link the given person and institution, and requires
        /// both the person and the institution to be active. An empty list means no such link.
        /// </summary>
        public IList<Workplace> PersonInstitutionFindWorkplace(Guid personId, Guid institutuinId)
        {
            var criteria = DoGetSession().CreateCriteria<Workplace>();
            criteria.AddActiveFlag();
            var criteriaPerson = criteria.CreateCriteria("Person");
            criteriaPerson.AddActiveFlag();
            criteriaPerson.Add(Restrictions.Eq("Id", personId));
            var criteriaInstitution = criteria.CreateCriteria("Institution");
            criteriaInstitution.AddActiveFlag();
            criteriaInstitution.Add(Restrictions.Eq("Id", institutuinId));
            return criteria.List<Workplace>();
        }

        #region Search Person in Institition methods
        /// <summary>
        /// Looks up workplaces either by person or by a single workplace id. Passing both ids
        /// returns null without querying; passing neither runs the query with only the optional
        /// filters.
        /// </summary>
        public virtual IList<Workplace> PersonFindWithWorkplace(Guid? personid,
                                                                 Guid? workplaceid = null,
                                                                 bool activeadronly = true,
                                                                 bool primaryonly = false,
                                                                 Guid? positionId = null,
                                                                 Guid? institutiontypeId = null,
                                                                 Guid? periodid = null,
                                                                 Guid? userid = null)
        {
            if (personid.HasValue && workplaceid.HasValue)
                return null;

            var criteria = DoGetSession().CreateCriteria<Workplace>();
            if (workplaceid.HasValue)
            {
                criteria.Add(Restrictions.Eq("Id", workplaceid.Value));
            }
            var criteriaPerson = criteria.CreateCriteria("Person");
            if (personid.HasValue)
            {
                criteriaPerson.Add(Restrictions.Eq("Id", personid.Value));
            }

            // The active-address filter is skipped when a workplace id is given, so an explicitly
            // requested workplace is found even if its address is inactive.
            if (activeadronly && !workplaceid.HasValue)
            {
                var addresscriteria = criteria.CreateAlias("Address", "Address");
                addresscriteria.Add(Restrictions.Eq("Address.IsActive", true));
            }
            if (positionId != null)
            {
                var posc = criteria.CreateAlias("Position", "Position");
                posc.Add(Restrictions.Eq("Position.Id", positionId.Value));
            }
            if (institutiontypeId != null)
            {
                var institutioncriteria = criteria.CreateAlias("Institution", "Institution");
                institutioncriteria.Add(Restrictions.Eq("Institution.InstitutionType.Id", institutiontypeId.Value));
            }

            // Sorts by Primary descending and keeps one row. This yields a single workplace for
            // the whole query, not one per person, so it only picks the primary workplace when the
            // other filters already narrow the rows to one person.
            if (primaryonly)
            {
                criteria.AddOrder(new Order("Primary", false));
                criteria.SetMaxResults(1);
            }
            return criteria.List<Workplace>();
        }
        #endregion Search Person in Institition methods

        /// <summary>
        /// Returns the primary active workplace of each person, chosen with the same NOT EXISTS
        /// ranking as the person search and with active addresses only. A null list skips the id
        /// filter, so every person's primary workplace is returned.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction(ReadOnly = true)]
        public IList<Workplace> GetPersons(IEnumerable<Guid> personids)
        {
            // The alias "Workplace" is required because GetPrimarySubQuery2 correlates on
            // "Workplace.Person.Id", "Workplace.Primary" and "Workplace.Id".
            var criteria = DoGetSession().CreateCriteria<Workplace>("Workplace");
            criteria.AddActiveFlag();
            if (personids != null)
            {
                criteria.Add(Restrictions.In("Person.Id", personids.ToArray()));
            }
            // Pouze primary pracovni pomery
            var subcriteria = GetPrimarySubQuery2(null,true);
            criteria.Add(Subqueries.NotExists(subcriteria));

            return criteria.List<Workplace>();
        }

        [Spring.Transaction.Interceptor.Transaction(ReadOnly = true)]
        public IList<Workplace> GetWorkplaces(IEnumerable<Guid> workplaceids)
        {
            // Empty GUIDs and duplicates are removed before querying. A null or fully filtered
            // list returns a new empty list without touching the session, which also avoids an IN
            // clause with no values.
            var ids = workplaceids?.Where(x=>x != Guid.Empty).Distinct().ToArray();
            if (ids == null || ids.Length == 0)
                return new List<Workplace>();

            var criteria = DoGetSession().CreateCriteria<Workplace>("Workplace");
            criteria.AddActiveFlag();
            criteria.Add(Restrictions.In("Id", ids));
            // Person and Address are loaded in the same query so callers can read them without
            // further lazy loads.
            criteria.Fetch(SelectMode.Fetch, "Person");
            criteria.Fetch(SelectMode.Fetch, "Address");

            return criteria.List<Workplace>();
        }

        /// <summary>
        /// Searches workplaces by institution: name matches anywhere in the institution's SortName,
        /// and types filter the institution type. Geounits and address activity filter the
        /// workplace's address.
        /// </summary>
        public PagedDataDto<
            Workplace> SearchInstitutionWithPaging(string name,
                                                   string hideprefix,
                                                   IList<Guid> geounits,
                                                   IList<Guid> types,
                                                   PagingInfoDto pi,
                                                   SortingInfoDto si,
                                                   Guid userid,
                                                   Guid? tgitemid,

                                                   bool targetgroup = false,
                                                   bool activeadronly = true)
        {
            var criteria = DoGetSession().CreateCriteria<Workplace>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            var criteriaInstitution = criteria.CreateCriteria("Institution");
            if (!string.IsNullOrEmpty(name))
                criteriaInstitution.Add(Restrictions.On<Institution>(x => x.SortName).IsLike(name, MatchMode.Anywhere));

            if (types != null && types.Count > 0)
                criteriaInstitution.Add(
                    Restrictions.On<Institution>(x => x.InstitutionType.Id).IsIn(types.ToArray()));

            var criteriaAddress = criteria.CreateCriteria("Address");
            if (geounits != null && geounits.Count > 0)
                criteriaAddress.Add(Restrictions.On<Address>(x => x.GeoUnit.Id).IsIn(geounits.ToArray()));

            criteriaAddress.Add(Restrictions.Where<Address>(x => x.IsActive == activeadronly));
            // A non-empty hideprefix drops rows whose address Line1 or institution SortName starts
            // with it. For example, prefix "X" hides an institution sorted as "Xenon" even if its
            // address line starts differently.
            if (!string.IsNullOrEmpty(hideprefix))
            {
                criteriaAddress.Add(Restrictions.On<Address>(x => x.Line1).Not.IsLike(hideprefix, MatchMode.Start));
                criteriaInstitution.Add(
                    Restrictions.On<Institution>(x => x.SortName).Not.IsLike(hideprefix, MatchMode.Start));
            }

            // Here the target-group subquery filters institution ids, while the person search
            // applies it to person ids.
            if (targetgroup)
            {
                var subquery = DfValueDao.GetTargetGroupSubQuery(userid, tgitemid) as DetachedCriteria;
                criteriaInstitution.Add(Subqueries.PropertyIn("Id", subquery));
            }

            return GetPagedData(pi, si, ref criteria, ref criteria);
        }

        /// <summary>
        /// Finds workplaces of an active institution, optionally narrowed to one institution, one
        /// institution unit, a person type or one workplace. Passing both institutionid and
        /// workplaceid returns null. The positionId parameter is not used in the query.
        /// </summary>
        public IList<Workplace> InstitutionFindWithWorkplace(Guid? institutionid,
                                                              Guid? institutionunitid,
                                                              Guid? workplaceid,
                                                              bool activeadronly = true,
                                                              Guid? typeid = null,
                                                              Guid? positionId = null)
        {
            if (institutionid.HasValue && workplaceid.HasValue)
                return null;

            var criteria = DoGetSession().CreateCriteria<Workplace>();
            if (workplaceid.HasValue)
            {
                criteria.Add(Restrictions.Eq("Id", workplaceid.Value));
            }

            var institcriteria = criteria.CreateCriteria("Institution");
            institcriteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            if (institutionid.HasValue)
            {
                institcriteria.Add(Restrictions.Eq("Id", institutionid.Value));
            }

            if (typeid.HasValue)
            {
                var subcriteria = criteria.CreateCriteria("Person");
                subcriteria.Add(Restrictions.Eq("PersonType.Id", typeid.Value));
            }

            // InstUnit is left-joined so workplaces without a unit are kept unless a unit id is
            // requested; that restriction then removes rows with no unit.
            var addresscriteria = criteria.CreateCriteria("InstUnit", JoinType.LeftOuterJoin);
            if (institutionunitid.HasValue)
            {
                addresscriteria.Add(Restrictions.Eq("Id", institutionunitid.Value));
            }

            // Unlike PersonFindWithWorkplace, the address activity filter applies even when a
            // workplace id is given.
            var criteriaAddress = criteria.CreateAlias("Address", "Address");
            criteriaAddress.Add(Restrictions.Eq("Address.IsActive", activeadronly));

            return criteria.List<Workplace>();
        }

        /// <summary>
        /// Each non-null id adds an inner join and an equality filter on that association; with all
        /// three null, every active workplace is returned.
        /// </summary>
        public IList<
            Workplace> Find(Guid? personId, Guid? institutionId, Guid? addressId)
        {
            var criteria = DoGetSession().CreateCriteria<Workplace>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));

            if (personId != null)
            {
                var personcriteria = criteria.CreateCriteria("Person");
                personcriteria.Add(Restrictions.Eq("Id", personId));
            }

            if (institutionId != null)
            {
                var instcriteria = criteria.CreateCriteria("Institution");
                instcriteria.Add(Restrictions.Eq("Id", institutionId));
            }

            if (addressId != null)
            {
                var addrcriteria = criteria.CreateCriteria("Address");
                addrcriteria.Add(Restrictions.Eq("Id", addressId));
            }

            return criteria.List<Workplace>();
        }


        /// <summary>
        /// Returns a page of active workplaces with active addresses, for persons that have at
        /// least one user. Filters for user, parish area, address type, person types, search text
        /// and a profile key and value set are optional and combine with AND.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction(ReadOnly = true)]
        public PagedDataDto<Workplace> GetWorkplacesByParameters(
            Guid? userId,
            Guid? parishId,
            string search,
           Guid? addressTypeId,
            List<Guid> personTypeIds,
            string profileKey,
            List<string> profileValue,
            PagingInfoDto paging = null,
            SortingInfoDto sorting = null)
        {
            DetachedCriteria criteriaUpValue = null;
            // Builds a subquery of owner ids of active profile values whose active item has the
            // given key and whose value is one of profileValue. For example, key "lang" with
            // values ["en","de"] selects owners with either value.
            if (!string.IsNullOrEmpty(profileKey))
            {
                criteriaUpValue = DetachedCriteria.For<UpValue>();
                var upItemCriteria = criteriaUpValue.CreateCriteria("Item");
                criteriaUpValue.Add(Restrictions.In("Value", profileValue.ToArray()));
                criteriaUpValue.AddActiveFlag();
                upItemCriteria.Add(Restrictions.Where<UpItem>(p => p.Key == profileKey));
                upItemCriteria.AddActiveFlag();
                criteriaUpValue.SetProjection(Projections.Property("Owner.Id"));
            }

            ICriteria criteria = DoGetSession().CreateCriteria<Workplace>();
            // The inner join to Person.Users excludes workplaces whose person has no user, even
            // when no user filter is given.
            criteria.AddActiveFlag().CreateAlias("Person", "Person").CreateAlias("Person.Users", "Users")
                .CreateAlias("Address", "Address");

            criteria.Add(Restrictions.Where<Workplace>(w => w.Address.IsActive));

            if (userId != null)
                criteria.Add(Restrictions.In("Users.Id", new Guid[] { userId.Value }));

            // Expands the parish into itself plus every child geo unit that GeoUnitsTree lists for
            // it, so addresses anywhere in that subtree match. An empty GUID is treated like no
            // parish.
            if (parishId != null && parishId != Guid.Empty)
            {
                Guid[] ids = GeoUnitsTree
                    .ET.FindForParent(parishId)
                    .Select(tree => tree.Child.Id)
                    .Union(new Guid[] { parishId.Value })
                    .ToArray();
                criteria.Add(Restrictions.In("Address.GeoUnit.Id", ids));
            }

            if (addressTypeId != null)
                criteria.Add(Restrictions.Where<Workplace>(w => w.Address.AddressType.Id == addressTypeId.Value));
            
            // An empty personTypeIds list, unlike null, still adds an IN restriction.
            if (personTypeIds != null)
                criteria.Add(Restrictions.In("Person.PersonType.Id", personTypeIds));

            var searchParams = QueryHelper.ParseSearchText(search);
            if (searchParams != null)
            {
                // Every term must appear in the person's last name or in the address print name.
                foreach (var by in searchParams)
                {
                    criteria.Add(QueryHelper.Like(SearchFields, by, MatchMode.Anywhere));
                }
            }

            // The owner ids from the profile subquery are compared with the person's user ids.
            if (criteriaUpValue != null)
                criteria.Add(Subqueries.PropertyIn("Users.Id", criteriaUpValue));

            return GetPagedData(paging, sorting, ref criteria, ref criteria);
        }

        /// <summary>
        /// Institution identifier properties that the person search matches against when
        /// searchInInstExtId is set; they need the "Institution" alias.
        /// </summary>
        private readonly string[] m_instIdnos = new[]
        {
            "Institution.Idno1", "Institution.Idno2"
        };

        /// <summary>
        /// Property paths in these arrays are alias-qualified, so the aliases Person, Address,
        /// Institution and Spec1 must exist on the criteria that uses them.
        /// </summary>
        protected readonly string[] m_likeprops = {"Person.PrintName", "Address.Line1", "Address.City", "Address.Zip", "Person.BirthNumber"};
        protected static readonly string[] SearchFields = {"Person.LastName", "Address.PrintName"};

        private readonly string[] m_instlikeprops = new[]
        {
            "Institution.Name"
        };
        protected readonly string[] m_whlikeprops = { "Spec1.Name"  };
        /// <summary>
        /// Builds the correlated subquery behind the primary-workplace rule. It selects another
        /// active workplace of the same person, with the same address filters, that has a greater
        /// Primary value, or an equal Primary value and a lower Id. Wrapped in NOT EXISTS, it keeps
        /// only the top-ranked workplace per person. For example, two workplaces with equal Primary
        /// keep only the one with the lower Id, so ties still leave one row.
        /// </summary>
        private static DetachedCriteria GetPrimarySubQuery2(IList<
            Guid> geounits, bool? activeaddr)
        {
            var subcriteriax = DetachedCriteria.For<Workplace>("wks");
            subcriteriax.Add(Restrictions.Eq("Flag", ObjectState.Active));
            var subscriax = subcriteriax.CreateAlias("Address", "a");
            if (geounits != null && geounits.Count > 0)
            {
                subscriax.WhereInEnumerated("a.GeoUnit.Id", geounits);
            }
            // A null activeaddr leaves address activity out of the ranking; the callers shown here
            // always pass a value.
            if (activeaddr != null)
                subscriax.Add(Restrictions.Eq("a.IsActive", activeaddr.Value));

            // "Workplace" refers to the outer query's alias, so the outer criteria must be created
            // with that alias name.
            subcriteriax.Add(Restrictions.EqProperty("wks.Person.Id", "Workplace.Person.Id"));
            subcriteriax.Add(Restrictions.Or(
                         Restrictions.GtProperty("wks.Primary", "Workplace.Primary"),
                         Restrictions.And(Restrictions.EqProperty("wks.Primary", "Workplace.Primary"),
                             Restrictions.LtProperty("wks.Id", "Workplace.Id"))
                     ));

            subcriteriax.SetProjection(Projections.Property("wks.Id"));
            return subcriteriax;
        }

        /// <summary>
        /// Builds a correlated subquery grouped by person that projects the maximum Primary of the
        /// person's active workplaces, with the same address filters, and correlates it to the
        /// outer "Workplace" alias by person id and by Primary equal to that maximum.
        /// </summary>
        private static DetachedCriteria GetPrimarySubQuery(IList<
            Guid> geounits, bool? activeaddr)
        {
            var subcriteriax = DetachedCriteria.For<Workplace>("wks");
            subcriteriax.Add(Restrictions.Eq("Flag", ObjectState.Active));
            var subscriax = subcriteriax.CreateAlias("Address", "a");
            if (geounits != null && geounits.Count > 0)
            {
                subscriax.WhereInEnumerated("a.GeoUnit.Id", geounits);
            }
            if (activeaddr != null)
                subscriax.Add(Restrictions.Eq("a.IsActive", activeaddr.Value));

            subcriteriax.SetProjection(
                Projections.ProjectionList()
                    .Add(Projections.Max("wks.Primary"))
                    .Add(Projections.Property("wks.Person.Id"))
                    .Add(Projections.GroupProperty("wks.Person.Id")));
            subcriteriax.Add(Restrictions.EqProperty("Workplace.Person.Id", "wks.Person.Id"))
                .Add(Restrictions.EqProperty("Workplace.Primary",
                                             Projections.Max("wks.Primary")));
            return subcriteriax;
        }

        /// <summary>
        /// Returns a detached subquery of the institution ids where the person has an active
        /// workplace, optionally only through workplaces whose address is active. Callers can use
        /// it in an IN restriction on institution id.
        /// </summary>
        public static DetachedCriteria GetPersonInInstitutionSubQuery(Guid personId, bool activeAddressOnly)
        {
            var criteria = DetachedCriteria.For<Workplace>();
            criteria.Add(Restrictions.Eq("Flag", ObjectState.Active));
            criteria.Add(Restrictions.Where<Workplace>(x => x.Person.Id == personId));
            if (activeAddressOnly)
            {
                criteria.CreateCriteria("Address").Add(Restrictions.Eq("IsActive", true));
            }
            criteria.SetProjection(Projections.Property<Workplace>(x => x.Institution.Id));

            return criteria;
        }
    }
}
