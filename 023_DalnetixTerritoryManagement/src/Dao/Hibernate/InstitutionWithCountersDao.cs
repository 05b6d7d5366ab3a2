/*
 * Loads and pages institutions through the InstitutionWithCounters mapping, which adds user- and
 * period-scoped values such as LastVisit to each institution. FindExt fetches one row by id, user
 * and period. SearchInstitutionWithPaging first lets the base class's criteria builder apply the
 * text and attribute filters. It then narrows to the user and period, filters on last-visit dates
 * and address tags, adjusts the sort order, and pages the result. Both methods return their
 * results typed as Institution.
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
using NHibernate.Transform;
using Spring.Util;

namespace Dalnetix.TerritoryManagement.Dao.Hibernate
{
    public class InstitutionWithCountersDao : InstitutionDao
    {
        #region Override methods
        public override Institution FindExt(Guid id, Guid periodid, Guid userid)
        {
            ICriteria crit = DoGetSession().CreateCriteria<InstitutionWithCounters>("Institution");
            crit.Add(Restrictions.Eq("Id", id));
            crit.Add(Restrictions.Eq("UserId", userid));
            crit.Add(Restrictions.Eq("PeriodId", periodid));
            // UniqueResult gives null when no row matches, and throws if more than one row matches
            // the id, user and period.
            return crit.UniqueResult<InstitutionWithCounters>();
        }

        public override PagedDataDto<Institution> SearchInstitutionWithPaging(string name, IList<Guid> geounits,
           IList<Guid> types, PagingInfoDto pi, SortingInfoDto si, Guid userid, IList<DfValue> profiles, Guid? tgitemid, bool targetgroup = false,
           string collate = null, IDictionary<string, object> param = null, bool alsoDeactivatedAddresses = false, Guid? personId = null,
            bool searchInExtId = false, bool searchInCustCodes = false, List<Guid> filterByTags = null,
           InstitutionAnnouncementSearchDto instAnnouncements = null)
        {
            AssertUtils.ArgumentNotNull(param, "period");
            // param must hold a "periodid" entry boxed as a Guid; a missing key or another type
            // throws here.
            var periodid = (Guid)param["periodid"];
            IList<string> searchTxt = QueryHelper.ParseSearchText(name);
            var crit = DoGetSession().CreateCriteria<InstitutionWithCounters>("Institution");

            BuildSearchInstitutionCriteria(geounits, types, userid, profiles, tgitemid, targetgroup, collate, searchTxt, crit, param, false, personId: personId, searchInExtId: searchInExtId, searchInCustCodes: searchInCustCodes, instAnnouncements: instAnnouncements);

            // Rows whose UserId or PeriodId is null are kept alongside the rows for this user and
            // period.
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
            // before it or be null, so institutions never visited still match.
            if (lastVisitDateFrom != null && (lastVisitDateTo == null || lastVisitDateTo.Value.Date == DateTime.Now.Date))
                crit.Add(Restrictions.Ge("LastVisit", lastVisitDateFrom.Value));

            if (lastVisitDateFrom != null && lastVisitDateTo != null)
            {
                crit.Add(Restrictions.Ge("LastVisit", lastVisitDateFrom.Value));
                crit.Add(Restrictions.Le("LastVisit", lastVisitDateTo.Value));
            }

            if (lastVisitDateTo != null && lastVisitDateFrom == null)
                crit.Add(Restrictions.Le("LastVisit", lastVisitDateTo.Value) || Restrictions.IsNull("LastVisit"));

            if (filterByTags != null)
                crit.AddressTagsExists("Address.Id", filterByTags);


            // When the sort mentions DaysFromLastVisit, the same clause with
            // IsDaysFromLastVisitNull is put in front, so rows are first split by whether the
            // value exists. For example, "DaysFromLastVisit desc;Name" becomes
            // "IsDaysFromLastVisitNull desc;DaysFromLastVisit desc;Name". The new string is
            // written into si itself, so the caller's object sees it.
            if (!string.IsNullOrEmpty(si.SortingColumn) && si.SortingColumn.IndexOf("DaysFromLastVisit") >= 0)
            {
                var sortParts = si.Clone().SortingColumn.Split(';');
                var daysSort = sortParts.FirstOrDefault(x => x.Contains("DaysFromLastVisit"));
                if(daysSort != null)
                    si.SortingColumn = daysSort.Replace("DaysFromLastVisit", "IsDaysFromLastVisitNull") + ";" + si.SortingColumn;
            }

            // Pages and sorts the InstitutionWithCounters rows by pi and si, then converts the
            // page to Institution for the base signature.
            return GetPagedData<InstitutionWithCounters>(pi, si, ref crit, ref crit).Convert<Institution>();
        }
        #endregion


    }
}
