/*
 * Sets the same day-level completed, closed and has-activities flags as the plain day summary and
 * also collects map points for the day's activities. The points go into two groups: ACT_ADDR holds
 * the location of each activity's address, and ACT_LOG holds the position recorded in the
 * activity's CRCREATED log entry. Process loads the activities for the date and owner, resolves
 * person and institution activities through their NHibernate class, and asks
 * GetLocationFromStateLog for each logged point. Activities of any other class add to neither
 * group. Both groups are added to data.WayPoints, even when they are empty.
 */
using System;
using System.Linq;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Helpers;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.ModuleSettings;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using NHibernate;
using Dalnetix.Core.Dao.Hibernate;
using NetTopologySuite.Geometries;

namespace Dalnetix.ActivityCR.Service
{
    public class BaseDaySummaryWayPointAction : DaySummaryAction
    {
        public IManageActivityService ActivityService { get; set; }
        public IActivityDao ActivityDao { get; set; }
        public IDao<StdQnrResult> QnrResultDao { get; set; }
        public ISettingsProvider<GeneralSettings> GeneralSettings { get; set; }
        public ISecurityService SecurityService { get; set; }
        public ActivityLogHelper ActivityLogHelper { get; set; }
        public ICalendarService CalendarService { get; set; }

        public override bool Process(ref DaySummaryContextDto data)
        {
            var day = data.CurrentDate.Date;
            var userId = data.UserId;

            var acts = ActivityDao.FindByDateAndOwner(day, userId);

            // DaySummary
            var daySummary = (DaySummaryDto)data.Summary;
            daySummary.Day = data.Summary.Day;
            daySummary.Owner = userId;
            var minDate = CalendarService.UserStartDateSettings.Settings;
            var lastClosedDay = new DaySummaryDto();

            if (data.LastClosedDay.HasValue)
            {
                lastClosedDay.Day = data.LastClosedDay.Value;
            }
            else
            {
                lastClosedDay = CalendarService.GetLastClosedDay(userId);
            }

            if (lastClosedDay.Day > minDate)
            {
                minDate = lastClosedDay.Day;
            }

            // An empty day is flagged completed or closed only when it lies before the later of
            // the user start date and the last closed day.
            var hasActivities = acts.Any();
            daySummary.IsCompleted = (hasActivities && acts.All(x => x.Completed > 0)) || minDate > day;
            daySummary.IsClosed = (hasActivities && acts.All(x => x.Closed > 0)) || minDate > day;
            daySummary.HasActivities = hasActivities;

            var akItem = new WayPointCollectionItem
            {
                Date = daySummary.Day,
                Key = "ACT_ADDR",
                Name = "ACT_ADDR"
            };

            var aiItem = new WayPointCollectionItem
            {
                Date = daySummary.Day,
                Key = "ACT_LOG",
                Name = "ACT_LOG"
            };

            foreach (var act in acts)
            {
                // GetClass yields the entity class behind an NHibernate proxy. A lazy-loaded
                // activity's own GetType would return the proxy type and match neither branch.
                var type = NHibernateUtil.GetClass(act);

                if (type == typeof(PersonActivity))
                {
                    var wp = new WayPointDto();
                    // Unproxying gives a real PersonActivity, so Person and Workplace can be read.
                    var personAct = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<PersonActivity>(act);

                    wp.SubjectName = personAct.Person.PrintName;
                    // A point is added to ACT_ADDR only when the workplace has an address. If that
                    // address has no Location, the point is still added but with null coordinates.
                    if (personAct.Workplace.Address != null)
                    {
                        wp.SubjectAddress = personAct.Workplace.Address.PrintName;
                        // The geometry's centroid gives one point even for an area shape. X is
                        // taken as longitude and Y as latitude.
                        wp.Lng = (decimal?)personAct.Workplace.Address.Location?.Centroid.X;
                        wp.Lat = (decimal?)personAct.Workplace.Address.Location?.Centroid.Y;
                        akItem.WayPoints.Add(wp);
                    }

                    // Stays at its default value unless GetLocationFromStateLog finds a log entry.
                    var date = new DateTime();
                    var waypoint = GetLocationFromStateLog(act, daySummary.Day, ref date);
                    if (waypoint != null)
                    {
                        // The log point reuses the subject name. Its address text is replaced by
                        // the log entry's time in the current culture's short date and time
                        // format.
                        waypoint.SubjectName = wp.SubjectName;
                        waypoint.SubjectAddress = date.ToString("g");
                        aiItem.WayPoints.Add(waypoint);
                    }
                }
                else if (type == typeof(InstitutionActivity))
                {
                    var instAct = Dalnetix.Core.Dao.Hibernate.Utils.InitializeAndUnproxy<InstitutionActivity>(act);
                    var wp = new WayPointDto();

                    wp.SubjectName = instAct.Institution.PrintName;
                    // Institution activities use their own Address, not a workplace address. The
                    // null-address and null-location rules are the same as for person activities.
                    if (instAct.Address != null)
                    {
                        wp.SubjectAddress = instAct.Address.PrintName;
                        wp.Lng = (decimal?)instAct.Address.Location?.Centroid.X;
                        wp.Lat = (decimal?)instAct.Address.Location?.Centroid.Y;
                        akItem.WayPoints.Add(wp);
                    }

                    var date = new DateTime();
                    var waypoint = GetLocationFromStateLog(act, daySummary.Day, ref date);
                    if (waypoint != null)
                    {
                        waypoint.SubjectName = wp.SubjectName;
                        waypoint.SubjectAddress = date.ToString("g");
                        aiItem.WayPoints.Add(waypoint);
                    }
                }
            }

            // ACT_ADDR is added before ACT_LOG, so consumers see the groups in that order.
            data.WayPoints.Items.Add(akItem);
            data.WayPoints.Items.Add(aiItem);
            return true;
        }

        /// <summary>
        /// Returns a point built from the activity's log, or null when there is none. Only entries
        /// whose status key equals CRCREATED, ignoring case, and that have a longitude are
        /// considered. The earliest of these by Adddate supplies Latitutde, Longitude and Accuracy,
        /// and its Date is written back through the ref parameter.
        /// </summary>
        private WayPointDto GetLocationFromStateLog(Common.Domain.Activity a, DateTime day, ref DateTime date)
        {
            WayPointDto wp = null;
            var statesRaw = a.Log
                .Where(x =>
                    x.Status.Key.Equals("CRCREATED", StringComparison.InvariantCultureIgnoreCase)
                    && x.Longitude.HasValue);

            if (statesRaw != null && statesRaw.Count() > 0)
            {
                // Ordering by Adddate picks the first CRCREATED entry when several exist.
                var stateEntry = statesRaw
                    .OrderBy(x => x.Adddate)
                    .First();

                wp = new WayPointDto();
                wp.Lat = stateEntry.Latitutde;
                wp.Lng = stateEntry.Longitude;
                wp.Acc = stateEntry.Accuracy;

                // The reported time is the entry's Date field, while the entry itself was chosen
                // by Adddate.
                date = stateEntry.Date;
            }

            return wp;
        }
    }
}
