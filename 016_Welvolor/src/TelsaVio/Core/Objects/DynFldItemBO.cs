/*
 * Business-object wrapper around one DynFldItemVO. It routes loading, saving and deleting of the
 * item, and of its per-owner values, through the shared DynFldItemDO.Instance. Static helpers
 * cover target groups, value-type mapping and scheduled recalculation. Instance methods work on
 * the held _vo: the find overloads replace it with a VO carrying only an id before querying, and
 * the save methods clear dirty flags only after the data object reports success. Target-group
 * helpers combine org-unit, period, setting and editability data to decide which groups a user
 * sees and may edit, and RecalculateScheduled walks the scheduled profiles, computes each next run
 * from its CRON text and records the outcome.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Serilog;
using Dalnetix.CyclePlan.Contract;
using Dalnetix.Common.Helpers;
using Dalnetix.Core.ServiceLocator;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using NCrontab;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using System.Threading;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Summary description for DynFldItemBO.
    /// </summary>
    public class DynFldItemBO : IBusinessObject
    {
        #region Variables

        /// <summary>
        /// Held value object; it starts as an empty VO so members can be called before any load.
        /// </summary>
        private DynFldItemVO _vo = new DynFldItemVO();
        #endregion

        #region Constructors

        public DynFldItemBO()
        {

        }


        public DynFldItemBO(DynFldItemVO pVO)
        {
            // A null argument is swapped for an empty VO, so a constructed object never holds null
            // here.
            if (pVO == null)
            {
                pVO = new DynFldItemVO();
            }
            this.Values = pVO;
        }

        #endregion

        #region Properties

        public DynFldItemVO Values
        {
            get
            {
                return _vo;
            }
            set
            {
                _vo = value;
            }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Returns false for a new, unsaved VO without querying, true at once when it is already
        /// loaded, and otherwise the result of find() on the current id.
        /// </summary>
        public bool ensureLoaded()
        {
            if (_vo.IsNew)
            {
                return false;
            }
            return _vo.IsLoaded || find();
        }

        public bool find(Guid pId)
        {
            // Any previous state of _vo is discarded; the query starts from a VO that carries only
            // the id.
            _vo = new DynFldItemVO(pId);
            return find();
        }

        public bool findIncludingDeactivated(Guid pId)
        {
            // Same as find(Guid), but goes through the query that also returns deactivated items.
            _vo = new DynFldItemVO(pId);
            return findIncludingDeactivated();
        }

        public bool find()
        {
            if (DynFldItemDO.Instance.find(_vo))
            {
                return true;
            }
            return false;
        }

        public bool findIncludingDeactivated()
        {
            if (DynFldItemDO.Instance.findIncludingDeactivated(_vo))
            {
                return true;
            }
            return false;
        }

        public DynFldItemVO.ItemValue findValue(System.Guid pOwnerId)
        {
            // Builds an ItemValue tied to the held item, with the owner wrapped in an UnknownVO
            // that carries only its id; the filled value is returned when the data object finds
            // one for that owner, otherwise null.
            DynFldItemVO.ItemValue values = new DynFldItemVO.ItemValue(_vo);
            values.Owner = new UnknownVO(pOwnerId);
            if(DynFldItemDO.Instance.findValueForOwner(values))
            {
                return values;
            }
            return null;
        }

        public static DynFldItemVO.ItemValue findValue(System.Guid pItemId, System.Guid pOwnerId)
        {
            // Static variant that needs no loaded item: the item is identified only by pItemId, so
            // two ids are enough.
            DynFldItemVO.ItemValue values = new DynFldItemVO.ItemValue();
            values.DynFldItem = new DynFldItemVO(pItemId);
            values.Owner = new UnknownVO(pOwnerId);
            if (DynFldItemDO.Instance.findValueForOwner(values))
            {
                return values;
            }
            return null;
        }

        public static bool saveValue(System.Guid pOwnerId, System.Guid pDynFldItemId, object pValue, UserVO pChangeUser, bool pChangeLog, DynFldItemVO.DynFldValueType pValueType = DynFldItemVO.DynFldValueType.Single)
        {
            DynFldItemVO dif = new DynFldItemVO(pDynFldItemId);
            // SetValue attaches owner and value to this throwaway item VO, and its Value is what
            // gets stored, using pValueType (Single when omitted).
            dif.SetValue(new UnknownVO(pOwnerId), pValue);
            return DynFldItemDO.Instance.saveValue(dif.Value, pChangeUser, pChangeLog, pValueType);
        }

        public static bool SaveValueIfChanged(System.Guid pOwnerId, System.Guid pDynFldItemId, object pValue, UserVO pChangeUser, bool pChangeLog, DynFldItemVO.DynFldValueType pValueType = DynFldItemVO.DynFldValueType.Single)
        {
            //check if there is a value already, if so it is not necessary to re-save the same value
            DynFldItemVO.ItemValue val = findValue(pDynFldItemId, pOwnerId);
            // Skips the write when both sides are null, or when the new value's ToString() equals
            // the stored Value; e.g. pValue 5 and a stored "5" match and return true without
            // saving. A non-null value with no stored row compares against null and falls through
            // to the save.
            if ((pValue == null && val == null) || (pValue != null && pValue.ToString().Equals(val?.Value)))
            {
                return true;
            }

            return saveValue(pOwnerId, pDynFldItemId, pValue, pChangeUser, pChangeLog, pValueType);
        }

        public bool SaveValue(UserVO pChangeUser, bool pChangeLog)
        {
            // With no Value attached there is nothing to store, which is reported as false.
            if (_vo.Value == null)
            {
                return false;
            }

            if (DynFldItemDO.Instance.saveValue(_vo.Value, pChangeUser, pChangeLog, _vo.ValueType))
            {
                // Dirty flags are cleared only after a successful write, so a failed save leaves
                // them set for another attempt.
                _vo.Value.ResetDirty();
                return true;
            }
            return false;
        }

        public bool SaveUserValue(UserVO pChangeUser, bool pChangeLog)
        {
            if (_vo.UserValue == null)
            {
                return false;
            }

            // Same pattern as SaveValue, but for the UserValue slot and without passing a value
            // type.
            if (DynFldItemDO.Instance.saveUserValue(_vo.UserValue, pChangeUser, pChangeLog))
            {
                _vo.UserValue.ResetDirty();
                return true;
            }
            return false;
        }

        public bool save(UserVO pChangeUser)
        {
            if (DynFldItemDO.Instance.save(_vo, pChangeUser))
            {
                _vo.ResetDirty();
                return true;
            }
            return false;
        }

        public static bool SyncSave(DataRow pData)
        {
            return DynFldItemDO.Instance.SyncSave(pData);
        }

        public static bool SyncSave(DataRow pData, bool saveToHistory)
        {
            return DynFldItemDO.Instance.SyncSave(pData, saveToHistory);
        }

        public bool delete(UserVO pChangeUser)
        {
            return DynFldItemDO.Instance.delete(_vo, pChangeUser);
        }

        public static int getNumberOfValuesForUser(String pValue, IEnumerable<UserVO> pUser, DynFldItemVO pItem,IValueObject targetGroupType)
        {
            return DynFldItemDO.Instance.getNumberOfValuesForUser(pValue, pUser, pItem, targetGroupType);
        }

        public static int getInstitutionWithVDLInTargetGroupCount(UserVO user, DynFldItemVO item)
        {
            return DynFldItemDO.Instance.getInstitutionWithVDLInTargetGroupCount(user, item);
        }

        public static List<DynFldItemVO> getTGSForOwnerAndUser(BaseVO pOwner, UserVO pUser)
        {
            return DynFldItemDO.Instance.getTGSForOwnerAndUser(pOwner, pUser);
        }

        public static DynFldItemVO GetSelectedTargetGroup(UserVO user)
        {
            return DynFldItemDO.Instance.GetSelectedTargetGroup(user);
        }

        public static IEnumerable<DynFldItemVO> listTargetGroups()
        {
            return DynFldItemDO.Instance.ListTargetGroups();
        }

        public static List<DynFldItemVO> listTargetGroups(OrgUnitVO orgUnit)
        {
            return DynFldItemDO.Instance.listTargetGroups(orgUnit);
        }

        public static List<DynFldItemVO> listTargetGroups(string orgUnitList)
        {
            return DynFldItemDO.Instance.listTargetGroups(orgUnitList);
        }

        public static List<DynFldItemVO> listTargetGroups(UserVO user)
        {
            List<DynFldItemVO> result = new List<DynFldItemVO>();

            // Two sources: a user with at least one BU gets the groups the data object lists for
            // that user; anyone else gets the union of the groups of every org unit of type
            // BugetaryPayer.
            if (new OrgUnitBO().getBUbyUser(user.Id).Count > 0)
            {
                // user has BUs assigned
                foreach (DynFldItemVO item in DynFldItemDO.Instance.listTargetGroups(user))
                {
                    // The linear scan keeps only the first group per Id, so a group reachable from
                    // several sources appears once, in first-seen order.
                    bool exists = false;
                    foreach (DynFldItemVO tg in result)
                    {
                        if (tg.Id.Equals(item.Id))
                        {
                            exists = true;
                        }
                    }
                    if (!exists)
                    {
                        result.Add(item);
                    }
                }
            }
            else
            {
                foreach (OrgUnitVO orgUnit in OrgUnitBO.getList(OrgUnitVO.OrgUnitType.BugetaryPayer))
                {
                    // Each org unit is resolved through the listTargetGroups(OrgUnitVO) overload,
                    // and duplicates across units are dropped the same way.
                    foreach (DynFldItemVO item in listTargetGroups(orgUnit))
                    {
                        bool exists = false;
                        foreach (DynFldItemVO tg in result)
                        {
                            if (tg.Id.Equals(item.Id))
                            {
                                exists = true;
                            }
                        }
                        if (!exists)
                        {
                            result.Add(item);
                        }
                    }
                }
            }

            return result;
        }

        public static List<DynFldItemVO> listTargetGroups(UserVO user, bool loadOnlyCurrent)
        {
            // All periods are loaded up front so each group's Period reference can be swapped for
            // the full record with its dates.
            List<PeriodVO> periodi = PeriodBO.listPeriods();
            List<DynFldItemVO> targetGroups = new List<DynFldItemVO>();

            List<DynFldItemVO> result = new List<DynFldItemVO>();
            targetGroups = listTargetGroups(user);

            if (loadOnlyCurrent)
            {
                foreach (DynFldItemVO item in targetGroups)
                {
                    // Groups without a Period are never treated as current and are left out.
                    if (item.Period != null)
                    {
                        foreach (PeriodVO period in periodi)
                        {
                            if (period.Id.Equals(item.Period.Id))
                            {
                                // This mutates the group in place; when no Id matches, the
                                // original Period object and its dates are used as they are.
                                item.Period = period;
                                break;
                            }
                        }

                        // Both bounds are inclusive on today's date; e.g. a period ending today
                        // still counts, and one ending yesterday does not.
                        if (item.Period.DateFrom <= DateTime.Now.Date && item.Period.DateTo >= DateTime.Now.Date)
                            result.Add(item);
                    }


                }
            }
            else
            {
                // Without the filter the combined list is returned as it is, with periods
                // untouched.
                return targetGroups;
            }

            return result;
        }
        
        /// <summary>
        /// Checks if Target Group is valid
        /// </summary>
        /// <param name="targetGroup">Target Group</param>
        /// <param name="pUser">User</param>
        /// <param name="useCyclePlanEditability">In case if started to use editability per Cycle Plan</param>
        /// <returns></returns>
        public static bool isTargetGroupValid(DynFldItemVO targetGroup, UserVO pUser, bool useCyclePlanEditability)
        {
            if (targetGroup == null)
            {
                // A missing group is never valid, and no editability data is consulted.
                return false;
            }

            //New editability per Cycle Plan
            if (useCyclePlanEditability)
            {
                // The cycle-plan service resolved by name decides alone; none of the date rules
                // below apply.
                return Locator
                    .Get<ICyclePlanService>("CyclePlanService")
                    .IsAsociatedCyclePlanEditable(pUser.Id, targetGroup.Id);
            }

            //Old editability per Target Group
            else
            {
                // Rule precedence: a per-user editability record wins over the group's own
                // editable window, which in turn wins over its validity range.
                TargetGroupUserEditabilityVO userEdit = TargetGroupUserEditabilityBO
                    .GetEditabilityForUserAndTargetGroup(pUser, targetGroup);

                DateTime today = DateTime.Today;

                if (userEdit != null)
                {
                    // A default(DateTime) bound counts as open; e.g. EditableFrom unset with
                    // EditableTo yesterday gives false, and both unset gives true.
                    if ((userEdit.EditableFrom == default(DateTime) || userEdit.EditableFrom <= today)
                    && (userEdit.EditableTo == default(DateTime) || userEdit.EditableTo >= today))
                    {
                        return true;
                    }
                }
                else if (targetGroup.EditableFrom != null || targetGroup.EditableTo != null)
                {
                    // A missing bound is widened to MinValue or MaxValue, so only the side that is
                    // set restricts; EditableFrom tomorrow with no EditableTo gives false until
                    // tomorrow.
                    if (targetGroup.EditableFrom.GetValueOrDefault(DateTime.MinValue) <= today
                        && targetGroup.EditableTo.GetValueOrDefault(DateTime.MaxValue) >= today)
                    {
                        return true;
                    }
                }
                else
                {
                    // Groups inside their validity range, or not yet started, count as valid; one
                    // whose ValidTo has passed does not.
                    if ((today <= targetGroup.ValidTo && today >= targetGroup.ValidFrom)
                 || (today < targetGroup.ValidFrom))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public static bool SetSelectedTargetGroup(UserVO owner, DynFldItemVO selectedTargetGroup, UserVO pChangeUser)
        {
            // The choice is kept as a per-user setting holding the group Id as a string.
            SettingVO setting = new SettingBO().FindSetting(owner.Id, SettingVO.KeyEnum.TargetGroupForUser);
            if (setting == null)
            {
                setting = new SettingVO
                {
                    OwnerId = owner.Id,
                    Key = SettingVO.KeyEnum.TargetGroupForUser
                };
            }
            else if (setting.Value == selectedTargetGroup.Id.ToString())
            {
                // When the same Id is already stored, success is reported without writing.
                return true;
            }

            setting.Value = selectedTargetGroup.Id.ToString();
            return SettingBO.updateSetting(setting, pChangeUser);
        }

        public static DataSet GetValuesForItemScheduledayAndUser(DynFldItemVO pDynFldItem, UserVO pUser, ScheduleDayVO pScheduleDay)
        {
            return DynFldItemDO.Instance.GetValuesForItemScheduledayAndUser(pDynFldItem, pUser, pScheduleDay);
        }

        public DataSet listRatingsForOwner(IValueObject vo, UserVO user, String key = null)
        {
            return DynFldItemDO.Instance.listRatingsForOwner(vo, user, key);
        }

        public static DataSet listDetailedForOwner(IValueObject vo)
        {
            return DynFldItemDO.Instance.listDetailedForOwner(vo);
        }

        public static DataSet GetHistoryForItem(DynFldItemVO item)
        {
            return DynFldItemDO.Instance.GetHistoryForItem(item);
        }

        public static List<string> mapDFTypes(string pDFType)
        {

            // Enum.Parse is case-sensitive and throws for a name not in DynFldValueType, so the
            // caller must pass a valid name.
            DynFldItemVO.DynFldValueType valueType = (DynFldItemVO.DynFldValueType)Enum.Parse(typeof(DynFldItemVO.DynFldValueType), pDFType);
            List<string> t = new List<string>();
            // Lists the types a given type also covers, ending with the input itself: "Value"
            // yields Rating, Single, Value; "MultiValue" and "Rating" each yield Single plus
            // themselves; any other type yields only itself.
            switch (valueType)
            {
                case TelsaVio.Core.Values.DynFldItemVO.DynFldValueType.MultiValue:
                    t.Add(DynFldItemVO.DynFldValueType.Single.ToString());
                    break;
                case DynFldItemVO.DynFldValueType.Rating:
                    t.Add(DynFldItemVO.DynFldValueType.Single.ToString());
                    break;
                case DynFldItemVO.DynFldValueType.Value:
                    t.Add(DynFldItemVO.DynFldValueType.Rating.ToString());
                    t.Add(DynFldItemVO.DynFldValueType.Single.ToString());
                    break;
            }
            // The input string is appended as passed, not as the parsed enum's name.
            t.Add(pDFType);
            return t;
        }

        public static string FindValue(string profileName, IValueObject owner)
        {
            // Exactly one of profile id and profile name is given to the lookup, and the other is
            // passed as null.
            return DynFldItemDO.Instance.FindValue(null, profileName, owner.Id);
        }

        public static string FindValue(Guid profileId, IValueObject owner)
        {
            return DynFldItemDO.Instance.FindValue(profileId, null, owner.Id);
        }

        public static string FindValue(Guid profileId, Guid ownerId)
        {
            return DynFldItemDO.Instance.FindValue(profileId, null, ownerId);
        }

        public static List<DynFldItemVO.ItemValue> ListInstitutionValues(List<Guid> pItems)
        {
            return DynFldItemDO.Instance.ListInstitutionValues(pItems);
        }

        public static List<DynFldItemVO.ItemValue> ListValues(DynFldItemVO df)
        {
            return DynFldItemDO.Instance.ListValues(df);
        }

        public static List<DynFldHistoryValueVO> ListValuesForItem(Guid pItemId)
        {
            return DynFldItemDO.Instance.ListValuesForItem(pItemId);
        }

        public static List<DynFldItemVO> ListAll()
        {
            return DynFldItemDO.Instance.ListAll();
        }

        public static DynFldItemVO findByKey(string itemKey)
        {
            var item = new DynFldItemVO() { Key = itemKey };
            // Returns the filled VO when the key lookup succeeds, null otherwise.
            if (DynFldItemDO.Instance.findByKey(item))
            {
                return item;
            }
            return null;
        }

        public static Dictionary<string, string> ListValuesForOwner(Guid ownerId)
        {
            return DynFldItemDO.Instance.ListValuesForOwner(ownerId);
        }
        #endregion


        #region Schedules

        /// <summary>
        /// Logger tagged with this class as its source context, used by the scheduling code.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<DynFldItemBO>();

        public static void RecalculateScheduled(string runUser, CancellationToken token)
        {
            // Scheduled profiles are processed in turn, and a problem with one is logged without
            // stopping the others.
            var scheduled = DynFldItemDO.Instance.ListScheduled();
            foreach (var profile in scheduled)
            {
                DateTime current, next;
                try
                {
                    current = DateTime.Now;
                    // The next occurrence is computed from the start time before recalculating, so
                    // a long run does not shift the planned time; Parse throws on malformed CRON
                    // text.
                    next = CrontabSchedule.Parse(profile.Cron).GetNextOccurrence(current);

                    Log.Information($"Processing dynamic profile {{Id}} at {{Now}} next run planned to {{Next}}",
                        profile.Id, current, next
                    );
                }
                catch (Exception e)
                {
                    Log.Error(e, $"Invalid CRON for profile: '{profile.Id}': {profile.DisplayName}");
                    // Invalid CRON skips the profile entirely, so no last-run record is written
                    // for it.
                    continue;
                }

                try
                {
                    // Recalculates only this profile; the outcome, with the exception message on
                    // failure, is stored together with the start time and the planned next time.
                    DynProfilesRecalculatorDO.Instance.RecalculateAll(null, new List<Guid> {profile.Id}, true);
                    DynFldItemDO.Instance.SaveLastRun(profile.Id, current, "Success", next, runUser);
                }
                catch (Exception e)
                {
                    Log.Error(e, $"Recalculation of profile: '{profile.Id}': {profile.DisplayName} failed");
                    DynFldItemDO.Instance.SaveLastRun(profile.Id, current, $"Failed: {e.Message}", next, runUser);
                }

                // Cancellation is checked only between profiles, and the token is not passed on,
                // so a recalculation already running always completes.
                if (token.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        public static void SaveLastRun(Guid id, DateTime lastRun, string status, DateTime nextRun, string runUser)
        {
            DynFldItemDO.Instance.SaveLastRun(id, lastRun, status, nextRun, runUser);
        }
        public static void ScheduleNextRun(Guid id, DateTime nextRun, string runUser)
        {
            // Reuses SaveLastRun, passing DateTime.MinValue as the last run and a null status
            // together with the new planned time.
            DynFldItemDO.Instance.SaveLastRun(id, DateTime.MinValue, null, nextRun, runUser);
        }

        public static bool DeleteValue(Guid valueId, UserVO pChangeUser)
        {
            return DynFldItemDO.Instance.DeleteValue(valueId, pChangeUser);
        }


        #endregion
    }
}
