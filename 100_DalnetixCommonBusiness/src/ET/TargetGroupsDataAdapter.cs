/*
 * Builds, for each user id, the list of target groups that reach the user through org units, and
 * caches these lists in one dictionary held by IEnumerationTableCache. On a cache miss, GetIm
 * reads the person's org unit associations as of today and walks each associated unit up through
 * its parents with GetParentsRecursive. Every unit of a listed type gets a distance level along
 * the way. The target group links of those units are then processed nearest first, and each
 * becomes a PersonTargetGroupDto whose validity and editable window come from fallback chains.
 * Get, Set and Remove all work on the same cached dictionary under the static lock.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Spring.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Common.Business.ET
{
    /// <summary>
    /// Pairs an org unit id with its distance from the user's own units. Equality and hash use only
    /// Id, so sets and Contains calls treat the same unit at different levels as one entry and keep
    /// whichever was added first.
    /// </summary>
    internal class OrgUnitLevel
    {
        public Guid Id { get; set; }
        public Int32 Level { get; set; }

        public override Boolean Equals(object obj)
        {
            OrgUnitLevel other = obj as OrgUnitLevel;

            return other != null && Id == other.Id;
        }

        public override Int32 GetHashCode()
        {
            return Id.GetHashCode();
        }

        public static OrgUnitLevel Create(OrgUnit ou, Int32 level)
        {
            return new OrgUnitLevel()
            {
                Id = ou.Id,
                Level = level
            };
        }
    }

    public class TargetGroupsDataAdapter : IDictionaryDataAdapter<Guid, IList<PersonTargetGroupDto>>
    {
        /// <summary>
        /// Static, so the lock is shared by every instance; GetIm, Set and Remove all take it.
        /// </summary>
        private static readonly object m_sync = new object();
        public IEnumerationTableCache Cache { get; set; }
        public IPersonOrgUnitDao PersonOrgUnitDao { get; set; }
        public ITargetGroupOrgUnitDao TargetGroupOrgUnitDao { get; set; }
        public IOrgUnitDao OrgUnitDao { get; set; }
        public IUserDao UserDao { get; set; }
        public ITargetGroupEditabilityDao TargetGroupEditabilityDao { get; set; }
        private const String CacheName = "TargetGroupsDataAdapter";
        /// <summary>
        /// Org unit type keys that count. Units of other types never get a level, but their parents
        /// are still walked. This must be set before Get, because it is read with Contains.
        /// </summary>
        public List<string> OrgUnitTypeKeys { get; set; }

        /// <summary>
        /// Returns the dictionary stored in Cache under CacheName, creating and registering an
        /// empty one on first use. Callers in this class reach it only inside the m_sync lock.
        /// </summary>
        protected Dictionary<System.Guid, IList<PersonTargetGroupDto>> GetCachedData()
        {
            Dictionary<System.Guid, IList<PersonTargetGroupDto>> data = Cache.Get<Dictionary<System.Guid, IList<PersonTargetGroupDto>>>(CacheName);

            if (data == null)
            {
                data = new Dictionary<System.Guid, IList<PersonTargetGroupDto>>();
                Cache.Add(data, CacheName);
            }

            return data;
        }

        protected IList<PersonTargetGroupDto> GetIm(System.Guid key)
        {
            lock (m_sync)
            {
                Dictionary<System.Guid, IList<PersonTargetGroupDto>> data = GetCachedData();
                IList<PersonTargetGroupDto> result = null;

                // A cached list is returned as it is, even an empty one; only a miss triggers the
                // DAO queries below.
                if (!data.TryGetValue(key, out result))
                {
                    Guid userId = key;
                    User user = UserDao.Find(userId);

                    result = new List<PersonTargetGroupDto>();
                    // Level stays 0 for directly associated units; their parents start at 1 and
                    // the level grows by one per step up.
                    Int32 level = 0;
                    Dictionary<System.Guid, OrgUnitLevel> ouLevels = new Dictionary<System.Guid, OrgUnitLevel>();
                    foreach (PersonOrgUnit poas in PersonOrgUnitDao.GetPersonOUAssociations(user.Person.Id, DateTime.Today.ToUtcDate(), true).ToList())
                    {
                        // A unit already in ouLevels keeps its first level. A unit reached both
                        // directly and as a parent therefore keeps whichever level was seen first
                        // in association order.
                        if (OrgUnitTypeKeys.Contains(poas.OrgUnit.Type.Key) &&
                            !ouLevels.Keys.Contains(poas.OrgUnit.Id))
                        {
                            ouLevels.Add(poas.OrgUnit.Id, OrgUnitLevel.Create(poas.OrgUnit, level));
                        }

                        foreach (OrgUnitLevel internalOus in GetParentsRecursive(poas.OrgUnit.Id, (level + 1)))
                        {
                            if (!ouLevels.Keys.Contains(internalOus.Id))
                            {
                                ouLevels.Add(internalOus.Id, internalOus);
                            }
                        }
                    }

                    IList<TargetGroupOrgUnit> tgous = TargetGroupOrgUnitDao.GetTargetGroupsByOU(ouLevels.Values.Select(x => x.Id).ToList());

                    List<Tuple<Int32, TargetGroupOrgUnit>> tuples = new List<Tuple<Int32, TargetGroupOrgUnit>>();
                    foreach (TargetGroupOrgUnit tgou in tgous)
                    {
                        // Every returned link must point at a unit collected above, or this
                        // indexer throws KeyNotFoundException.
                        var tuple = ouLevels[tgou.OUnit.Id];
                        tuples.Add(new Tuple<Int32, TargetGroupOrgUnit>(tuple.Level, tgou));
                    }
                    // Sorting by ascending level puts links from the user's own units ahead of
                    // links from ancestors. List.Sort is not stable, so links with equal level
                    // have no fixed order.
                    tuples.Sort((a, b) => a.Item1.CompareTo(b.Item1));

                    Dictionary<System.Guid, TargetGroupEditability> tgeditabilities = new Dictionary<System.Guid, TargetGroupEditability>();
                    // Makes one editability lookup per distinct target group for this user;
                    // FirstOrDefault leaves null when there is none.
                    foreach (Guid tgouTgIds in tgous.Select(tg => tg.DfItem.Id).Distinct())
                    {
                        tgeditabilities.Add(tgouTgIds, TargetGroupEditabilityDao.FindBy(userId, tgouTgIds).FirstOrDefault());
                    }

                    foreach (Tuple<Int32, TargetGroupOrgUnit> idTuple in tuples)
                    {
                        TargetGroupOrgUnit tgou = idTuple.Item2;
                        TargetGroupEditability editibilityTimes = tgeditabilities[tgou.DfItem.Id];

                        PersonTargetGroupDto utgdto = new PersonTargetGroupDto();
                        utgdto.DfItemId = tgou.DfItem.Id;
                        utgdto.Name = tgou.DfItem.Name;
                        utgdto.PersonId = user.Person.Id;
                        // Validity comes from the item's period, else the item's own dates, else
                        // its group's dates, else the full DateTime range. In the two middle
                        // branches ValidTo must also have a value, or .Value throws.
                        if (tgou.DfItem.Period != null)
                        {
                            utgdto.ValidFrom = tgou.DfItem.Period.DateFrom;
                            utgdto.ValidTo = tgou.DfItem.Period.DateTo;
                            utgdto.PeriodId = tgou.DfItem.Period.Id;
                        }
                        else if (tgou.DfItem.ValidFrom != null)
                        {
                            utgdto.ValidFrom = tgou.DfItem.ValidFrom.Value;
                            utgdto.ValidTo = tgou.DfItem.ValidTo.Value;
                        }
                        else if (tgou.DfItem.DfGroup.ValidFrom != null)
                        {
                            utgdto.ValidFrom = tgou.DfItem.DfGroup.ValidFrom.Value;
                            utgdto.ValidTo = tgou.DfItem.DfGroup.ValidTo.Value;
                        }
                        else
                        {
                            utgdto.ValidFrom = DateTime.MinValue;
                            utgdto.ValidTo = DateTime.MaxValue;
                        }

                        // For the editable window, a user-specific editability record with a From
                        // wins, and its missing To means MaxValue. Next come the link's own
                        // bounds, with each missing side left open. Last comes the validity,
                        // unless ValidFrom is MinValue, in which case the editable fields keep
                        // their initial values.
                        if (editibilityTimes != null && editibilityTimes.From != null)
                        {
                            utgdto.EditableFrom = editibilityTimes.From.Value;
                            utgdto.EditableTo = editibilityTimes.To.HasValue ? editibilityTimes.To.GetValueOrDefault() : DateTime.MaxValue;
                        }
                        else if (tgou.EditableFrom != null || tgou.EditableTo != null)
                        {
                            utgdto.EditableFrom = tgou.EditableFrom != null ? tgou.EditableFrom.GetValueOrDefault() : DateTime.MinValue;
                            utgdto.EditableTo = tgou.EditableTo != null ? tgou.EditableTo.GetValueOrDefault() : DateTime.MaxValue;
                        }
                        else if (utgdto.ValidFrom != DateTime.MinValue)
                        {
                            utgdto.EditableFrom = utgdto.ValidFrom;
                            utgdto.EditableTo = utgdto.ValidTo;
                        }

                        // Equality is PersonTargetGroupDto's own. A second equal entry reached
                        // through another unit is not added; it can only change the existing
                        // entry's window below.
                        if (!result.Contains(utgdto))
                        {
                            result.Add(utgdto);
                        }
                        else if (utgdto.EditableFrom != null || utgdto.EditableTo != null)
                        {
                            // Merging happens only when the newcomer's editable window differs
                            // from its validity at both ends. An existing window that equals its
                            // validity is replaced outright. Otherwise it is widened to the
                            // earlier start and the later end, so existing days 10–20 and new days
                            // 5–15 give 5–20.
                            if (utgdto.EditableFrom != utgdto.ValidFrom && utgdto.EditableTo != utgdto.ValidTo)
                            {
                                var existDto = result.First(x => x.Equals(utgdto));
                                if (existDto.EditableFrom == existDto.ValidFrom && existDto.EditableTo == existDto.ValidTo)
                                {
                                    existDto.EditableTo = utgdto.EditableTo;
                                    existDto.EditableFrom = utgdto.EditableFrom;
                                }
                                if (existDto.EditableFrom > utgdto.EditableFrom)
                                {
                                    existDto.EditableFrom = utgdto.EditableFrom;
                                }
                                if (existDto.EditableTo < utgdto.EditableTo)
                                {
                                    existDto.EditableTo = utgdto.EditableTo;
                                }
                            }
                        }

                    }
                    // The finished list is stored under the key and the same instance is returned,
                    // so later Get calls share it.
                    data[key] = result;
                }

                return result;
            }
        }

        /// <summary>
        /// Collects the ancestors of ou as of today, tagging direct parents with level and each
        /// step further up with one more. Parents of an unlisted type are left out but still
        /// walked, so listed ancestors above them are found. A parent already in the set is not
        /// walked again.
        /// </summary>
        private HashSet<OrgUnitLevel> GetParentsRecursive(Guid ou, Int32 level)
        {
            IList<OrgUnitTree> oupars = OrgUnitDao.FindParents(ou, DateTime.Today);
            HashSet<OrgUnitLevel> parents = new HashSet<OrgUnitLevel>();
            if (oupars.Count > 0)
            {
                foreach (OrgUnitTree oupar in oupars)
                {
                    OrgUnitLevel outstemp = OrgUnitLevel.Create(oupar.Parent, level);
                    if (!parents.Contains(outstemp))
                    {
                        if (OrgUnitTypeKeys.Contains(oupar.Parent.Type.Key))
                        {
                            parents.Add(outstemp);
                        }
                        HashSet<OrgUnitLevel> ous = GetParentsRecursive(oupar.Parent.Id, (level + 1));
                        parents.UnionWith(ous);
                    }
                }
            }
            return parents;
        }

        protected void SetIm(System.Guid key, IList<PersonTargetGroupDto> data)
        {
            lock (m_sync)
            {
                Dictionary<System.Guid, IList<PersonTargetGroupDto>> cached = GetCachedData();
                cached[key] = data;
            }
        }

        /// <summary>
        /// Drops the cached list so the next Get rebuilds it, and returns false when the key was
        /// not cached.
        /// </summary>
        public bool Remove(System.Guid key, bool cacheonly = true)
        {
            lock (m_sync)
            {
                Dictionary<System.Guid, IList<PersonTargetGroupDto>> cached = GetCachedData();
                return cached.Remove(key);
            }
        }

        public IList<PersonTargetGroupDto> Get(System.Guid key)
        {
            return GetIm(key);
        }

        /// <summary>
        /// Returns true once the list is stored; a later Get returns this list instead of
        /// rebuilding.
        /// </summary>
        public bool Set(Guid key, IList<PersonTargetGroupDto> value, bool cacheonly = true)
        {
            AssertUtils.ArgumentNotNull(key, "key");
            AssertUtils.ArgumentNotNull(value, "value");

            SetIm(key, value);
            return true;
        }
    }
}
