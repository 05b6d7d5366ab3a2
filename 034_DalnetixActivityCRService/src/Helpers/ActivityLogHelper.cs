/*
 * Records activity events as saved state-log entries and keeps one current FSM state per activity.
 * CreateLogEntry builds a log entry from the caller's data and the general settings, saves it and
 * returns it as a DTO; LogFSMState is a thin wrapper that always passes a state. StoreFMSState
 * works on the separate current-state record: it creates that record on first use or overwrites
 * it, and returns the state it replaced. The settings, DAO and security properties are set from
 * outside and are used directly, so they must be assigned before any method is called.
 */
using System;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core;
using Dalnetix.Core.Domain;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;

using NetTopologySuite.Geometries;
using Spring.Context.Support;

namespace Dalnetix.ActivityCR.Service.Helpers;
public class ActivityLogHelper
{
    public ISettingsProvider<GeneralSettings> GeneralSettings { get; set; }
    public virtual IActivityStateLogDao ActivityStateLogDao { get; set; }
    public virtual IActivityStateDao ActivityStateDao { get; set; }
    public virtual ISecurityService SecurityService { get; set; }
    /// <summary>
    /// Add and change dates always come from the server clock, and only Date can come from the
    /// device; the returned DTO is built from the entity that Save hands back.
    /// </summary>
    public virtual ActivityStateLogDto CreateLogEntry(Activity act, StdQnrResult res, Guid typeid, DateTime date, decimal? lat, decimal? lon, decimal? acc, Guid? stateid = null)
    {
        var stateLog = new ActivityStateLog();
        var now = DateTime.Now.ToUtcKind();
        stateLog.Adddate = now;
        stateLog.Changedate = now;
        stateLog.User = act.Owner;
        stateLog.Activity = act;
        if (GeneralSettings.Settings.LogDeviceTime)
        {
            // store the device time from when the log request were sent
            // dates of unspecified kind are converted to utc time
            stateLog.Date = date.Kind == DateTimeKind.Unspecified ? date.ToUtcKindWithConverter() : date;
        }
        else
        {
            stateLog.Date = now;
        }
        // Location is stored only when both coordinates are given, so one coordinate alone, or
        // accuracy alone, leaves every location field empty.
        if (lat != null && lon != null)
        {
            stateLog.Latitutde = lat;
            stateLog.Longitude = lon;
            stateLog.Accuracy = acc;
            // Point takes X then Y, so longitude goes first, and SRID 4326 marks the values as WGS
            // 84 degrees; for example, lat 52.1 and lon 4.3 give POINT(4.3 52.1).
            stateLog.Location = new Point(Convert.ToDouble(lon.GetValueOrDefault()), Convert.ToDouble(lat.GetValueOrDefault())) { SRID = 4326 };
        }
        stateLog.Status = new DramerexType(typeid);
        if (stateid != null)
        {
            stateLog.State = new DramerexType(stateid.Value);
        }
        stateLog = ActivityStateLogDao.Save(stateLog);
        return stateLog.CreateDto();
    }

    /// <summary>
    /// Store FSM state together with log, with simple signature for fsm actions
    /// </summary>
    /// <param name="act"></param>
    /// <param name="res"></param>
    /// <param name="typeid"></param>
    /// <param name="date"></param>
    /// <param name="lat"></param>
    /// <param name="lon"></param>
    /// <param name="acc"></param>
    /// <param name="stateid"></param>
    public virtual void LogFSMState(Activity act, StdQnrResult res, Guid typeid, DateTime date, decimal? lat, decimal? lon, decimal? acc, Guid stateid)
    {
        // The DTO from CreateLogEntry is discarded, so FSM callers get no result back.
        CreateLogEntry(act, res, typeid, date, lat, lon, acc, stateid);
    }
    /// <summary>
    /// Store FSM state found in logged activity
    /// </summary>
    /// <param name="actid"></param>
    /// <param name="stateid"></param>
    /// <param name="date"></param>
    /// <returns>null or previous stateid</returns>
    public virtual Guid? StoreFMSState(Guid actid, Guid stateid, DateTime? date = null)
    {
        var st = ActivityStateDao.GetCurrentState(actid);
        Guid? prevstate = null;
        var d = date ?? DateTime.Now.ToUtcKind();
        var dt = d.Kind == DateTimeKind.Unspecified ? d.ToUtcKindWithConverter() : d;
        // With no current state yet, a new record is created and credited to the current security
        // user rather than the activity owner, and null is returned.
        if (st == null)
        {
            var nst = new ActivityState();
            nst.Activity = new Activity(actid);
            nst.State = new DramerexType(stateid);
            nst.User = new User(SecurityService.CurrentUser.Id);
            nst.Date = dt;
            ActivityStateDao.Save(nst);
        }
        else
        {
            // The old state is read before it is overwritten so the caller can learn which state
            // was replaced.
            prevstate = st.State.Id;
            st.Date = dt;
            st.State = new DramerexType(stateid);
            ActivityStateDao.Save(st);
        }
        return prevstate;
    }
}
