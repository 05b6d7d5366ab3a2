/*
 * Reads workplaces through the WorkplaceWithCounters mapping, which adds user- and period-scoped
 * values such as LastVisit to each workplace. PersonFindWithWorkplace builds its own criteria
 * query for a person's workplaces or for a single workplace, and it requires both a user and a
 * period. SearchPersonWithPaging delegates most filtering to the base class builder. It then adds
 * user and period scoping, last-visit date limits, tag filtering and a sort adjustment, and pages
 * the result. Results are returned as the base Workplace type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIVONOR.Core;
using Dalnetix.Common.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.TerritoryManagement.Contract.Settings;
using Dalnetix.TerritoryManagement.Domain;
using NHibernate;
using NHibernate.Criterion;
using Spring.Util;

namespace Dalnetix.TerritoryManagement.Dao.Hibernate
{
    public class WorkplaceWithCountersDao : WorkplaceDao
    {
        #region Override methods
        public override IList<Workplace> PersonFindWithWorkplace(Guid? personid, Guid? workplaceid,
          bool activeadronly = true, bool primaryonly = false, Guid? positionId = null, Guid? institutiontypeId = null, Guid? periodid = null, Guid? userid = null)
        {
            // Filtering by person and by workplace at once is not handled; the method returns null
            // rather than an empty list, so callers must check for null.
            if (personid != null && workplaceid != null)
                return null;

            var crit = DoGetSession().CreateCriteria<WorkplaceWithCounters>();
            // Both userid and periodid are required, and a null value for either is rejected
            // before any restriction uses it.
            if (userid == null)
                AssertUtils.ArgumentNotNull(userid, "userid");
            if (periodid == null)
                AssertUtils.ArgumentNotNull(periodid, "periodid");

            // Unlike the paged search, this query does not include rows whose UserId or PeriodId
            // is null.
            crit.Add(Restrictions.Eq("UserId", userid));
            crit.Add(Restrictions.Eq("PeriodId", periodid));
            if (workplaceid != null)
                crit.Add(Restrictions.Eq("Id", workplaceid.Value));

            // The Person sub-criteria joins Person on every call, even without personid.
            // NHibernate makes this an inner join by default, so workplaces without a person are
            // left out.
            ICriteria critPerson = crit.CreateCriteria("Person");
            if (personid != null)
                critPerson.Add(Restrictions.Eq("Id", personid.Value));

            if (activeadronly && workplaceid == null) //při detailu webové rozhraní (bývalý misto výkonu detail) se ukazuje i adresa neaktivní
                crit.CreateAlias("Address", "Address").Add(Restrictions.Eq("Address.IsActive", true));
            if (positionId != null)
                crit.CreateAlias("Position", "Position").Add(Restrictions.Eq("Position.Id", positionId.Value));
            if (institutiontypeId != null)
                crit.CreateAlias("Institution", "Institution").Add(Restrictions.Eq("Institution.InstitutionType.Id", institutiontypeId.Value));
            // With primaryonly, rows are ordered by Primary descending and cut to one, so at most
            // one workplace comes back.
            if (primaryonly)
            {
                crit.AddOrder(new Order("Primary", false));
                crit.SetMaxResults(1);
            }

            // The list is fetched as WorkplaceWithCounters and cast to Workplace to match the base
            // signature.
            return crit.List<WorkplaceWithCounters>().Cast<Workplace>().ToList();
        }

        public override PagedDataDto<Workplace> SearchPersonWithPaging(string name, IList<Guid> geounits, IList<Guid> types, IList<Guid> specs,
            PagingInfoDto pi, SortingInfoDto si, Guid userid, Guid? tgitemid, IList<DfValue> profiles, bool targetgroup = false, string collate = null,
                bool activeadronly = true, string phone = null, string birthNumber = null, bool searchTextInSpec = true, string ico = null, string gender = "",
                bool withbirthnumberonly = false, bool primaryonly = true, IDictionary<string, object> param = null, Guid? institutionid = null,
                Guid? personId = null, bool searchInInstExtId = false, List<Guid> filterByTags = null,
                CustomerAnnouncementSearchDto personAnnouncements = null, SearchSettings searchSettings = null)
        { 
            AssertUtils.ArgumentNotNull(param, "period");
            // param must contain "periodid" as a boxed Guid; otherwise this line throws.
            var periodid = (Guid)param["periodid"];
            IList<string> searchTxt = QueryHelper.ParseSearchText(name);

            var crit = DoGetSession().CreateCriteria<WorkplaceWithCounters>("Workplace");

            BuildSearchPersonCriteria(geounits, types, specs, userid, tgitemid, profiles, targetgroup, collate, activeadronly, phone, birthNumber,
                searchTextInSpec, ico, gender, searchTxt, withbirthnumberonly, primaryonly, crit, param, institutionid, personId: personId, searchInInstExtId: searchInInstExtId,
                personAnnouncements: personAnnouncements, searchSettings: searchSettings);

            // Rows whose UserId or PeriodId is null stay in the results alongside the rows for
            // this user and period.
            crit.Add(Restrictions.Eq("UserId", userid) || Restrictions.IsNull("UserId"));
            crit.Add(Restrictions.Eq("PeriodId", periodid) || Restrictions.IsNull("PeriodId"));

            //výběr dle návštěv od / do

            DateTime? lastVisitDateFrom = null, lastVisitDateTo = null;
            if (param.Keys.Contains("lastvisitdatefrom"))
                lastVisitDateFrom = (DateTime)param["lastvisitdatefrom"];
            if (param.Keys.Contains("lastvisitdateto"))
                lastVisitDateTo = (DateTime)param["lastvisitdateto"];

            // With only a from date, LastVisit must be on or after it. With both dates, LastVisit
            // must fall in the inclusive range. With only a to date, LastVisit must be on or
            // before it or be null, so workplaces never visited also match.
            if (lastVisitDateFrom != null && (lastVisitDateTo == null || lastVisitDateTo.Value.Date == DateTime.Now.Date))
                crit.Add(Restrictions.Ge("LastVisit", lastVisitDateFrom.Value));

            if (lastVisitDateFrom != null && lastVisitDateTo != null)
            {
                crit.Add(Restrictions.Ge("LastVisit", lastVisitDateFrom.Value));
                crit.Add(Restrictions.Le("LastVisit", lastVisitDateTo.Value));
            }

            if (lastVisitDateTo != null && lastVisitDateFrom == null)
                crit.Add(Restrictions.Le("LastVisit", lastVisitDateTo.Value) || Restrictions.IsNull("LastVisit"));

            // A null tag list skips tag filtering, while an empty list is still passed on to the
            // tag check.
            if (filterByTags != null)
                crit.AddressTagsExists("Address.Id", filterByTags);


            // A sort clause on DaysFromLastVisit gets a matching IsDaysFromLastVisitNull clause
            // put in front, so rows with and without a value are grouped first. For example,
            // "DaysFromLastVisit asc" becomes "IsDaysFromLastVisitNull asc;DaysFromLastVisit asc".
            // The new string is written back into si.
            if (!string.IsNullOrEmpty(si.SortingColumn) && si.SortingColumn.IndexOf("DaysFromLastVisit") >= 0)
            {
                var sortParts = si.Clone().SortingColumn.Split(';');
                var daysSort = sortParts.FirstOrDefault(x => x.Contains("DaysFromLastVisit"));
                if (daysSort != null)
                    si.SortingColumn = daysSort.Replace("DaysFromLastVisit", "IsDaysFromLastVisitNull") + ";" + si.SortingColumn;
            }
           
            // Pages and sorts by pi and si, then converts the page of WorkplaceWithCounters rows
            // to Workplace.
            return GetPagedData<WorkplaceWithCounters>(pi,si, ref crit, ref crit).Convert<Workplace>();
        }
        #endregion

    }
}
