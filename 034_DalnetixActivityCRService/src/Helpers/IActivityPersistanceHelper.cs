/*
 * Declares activity persistence operations: building a new Activity of a given type, updating an
 * activity either from an Activity instance or by id, and deleting a questionnaire result. Both
 * update methods return an OperationResultDto and accept an optional state id, target list and
 * force flag.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Helpers;

public interface IActivityPersistanceHelper
{
    /// <summary>
    /// The subject id may be null and the target list is optional.
    /// </summary>
    Activity CreateActivity(ActivityType type, Guid? subjectid, List<ActivityTargetDto>? targets = null);
    /// <summary>
    /// Works on the Activity instance passed in and takes the current time and the user from the
    /// caller, with isnew marking whether that instance is new; force and removeResult are nullable
    /// but default to false.
    /// </summary>
    OperationResultDto ImUpdateActivity(DateTime? datefrom,
                                        DateTime? dateto,
                                        Guid? acttype,
                                        string note,
                                        string plannote,
                                        GeoAuditInfoDto auditinfo,
                                        Activity act,
                                        DateTime now,
                                        string user,
                                        bool isnew,
                                        Guid? stateid = null,
                                        bool cropTime = false,
                                        bool? force = false,
                                        List<ActivityTargetDto>? targets = null,
                                        bool? removeResult = false,
                                        bool forceSystemActivity = false);
    /// <summary>
    /// Takes a nullable activity id and passes the subject, subject type, rep, time range,
    /// percentage and contract id as separate values instead of an Activity instance.
    /// </summary>
    OperationResultDto UpdateActivity(Guid? id,
                                      DateTime? datefrom,
                                      DateTime? dateto,
                                      ActivityTimeRange? timerange,
                                      Guid? acttype,
                                      Guid? subjectid,
                                      ActivityType subjecttype,
                                      string note,
                                      string plannote,
                                      Guid? repid,
                                      GeoAuditInfoDto auditinfo,
                                      decimal? percentage = null,
                                      Guid? stateid = null,
                                      bool? force = false,
                                      List<ActivityTargetDto>? targets = null,
                                      bool forceSystemActivity = false,
                                      Guid? contractId = null);

    /// <summary>
    /// Reports the outcome for the given result record as a bool.
    /// </summary>
    bool DeleteResult(StdQnrResult res);
}
