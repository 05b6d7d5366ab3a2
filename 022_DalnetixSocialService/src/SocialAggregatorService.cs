/*
 * Sends social timeline reads, searches and single-activity lookups to app adapters keyed by app
 * id, and marks each returned activity with whether it is already stored for a target. Timeline
 * and search share one flow: merge the request into the parameter dictionary, parse an optional
 * targetid, and query one adapter or all of them. Storage is then asked about each activity. Store
 * fetches an activity from its adapter and hands it to the storage adapter.
 */
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Contract.Dto;
using Spring.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Social.Service
{
    public class SocialAggregatorService : ISocialAggregatorService
    {
        /// <summary>
        /// Keys are the app ids callers pass in; an unknown key makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public IDictionary<string, IAppAdapter> AppAdapters { get; set; }

        public ISocialStorageAdapter Storage { get; set; }

        public IList<ActivityDto> GetUserTimeLine(string name, string since, IDictionary<string, string> searchparameters, string appid)
        {
            AssertUtils.ArgumentHasText(name, "username");
            if (searchparameters == null)
                searchparameters = new Dictionary<string, string>();
            // The caller's dictionary is changed in place: user and since overwrite any existing
            // entries, and adapters receive them alongside any extra keys.
            searchparameters["user"] = name;
            if (!string.IsNullOrEmpty(since))
                searchparameters["since"] = since;

            Guid? targetId = null;
            if (searchparameters.ContainsKey("targetid"))
            {
                var id = searchparameters["targetid"];
                // A targetid value that is not a Guid string throws here, before any adapter is
                // called.
                targetId = new Guid(id);
            }

            // With no appid every adapter is queried, and their results are concatenated in the
            // dictionary's enumeration order.
            if (string.IsNullOrEmpty(appid))
            {
                List<ActivityDto> dtos = new List<ActivityDto>();
                foreach (var app in AppAdapters)
                {
                    dtos.AddRange(app.Value.GetTimeLine(searchparameters));
                }
                foreach (var dto in dtos)
                {
                    // Each activity is checked against storage with its own id and app id; without
                    // a targetid the lookup runs with a null related object.
                    dto.IsStored = Storage.IsStored(dto.Id, dto.AppId, targetId).HasValue;
                }
                return dtos;
            }
            // ToList gives a list whose IsStored flags can be set and then returned.
            var res = AppAdapters[appid].GetTimeLine(searchparameters).ToList();
            foreach (var dto in res)
            {
                dto.IsStored = Storage.IsStored(dto.Id, dto.AppId, targetId).HasValue;
            }
            return res;
        }

        /// <summary>
        /// Returns the adapter's activity as is, without setting its IsStored flag.
        /// </summary>
        public ActivityDto Get(string appid, string actid, Guid? targetid=null)
        {
            AssertUtils.ArgumentHasText(appid, "appid");
            AssertUtils.ArgumentHasText(actid, "actid");
            return AppAdapters[appid].Get(actid);
        }

        public bool Store(string appid, string actid, Guid targetid)
        {
            AssertUtils.ArgumentHasText(appid, "appid");
            AssertUtils.ArgumentHasText(actid, "actid");
            var dto = AppAdapters[appid].Get(actid);
            // A null activity returns false before storage is touched; otherwise the storage
            // result is returned, which for NoteStorageAdapter is true only when a new note was
            // saved.
            if (dto == null)
                return false;
            return Storage.Store(dto, targetid);
        }

        /// <summary>
        /// Follows GetUserTimeLine step for step, but puts query instead of user into the
        /// parameters and calls each adapter's Search.
        /// </summary>
        public IList<ActivityDto> Search(string query, string since, IDictionary<string, string> searchparameters, string appid)
        {
            AssertUtils.ArgumentHasText(query, "query");
            if (searchparameters == null)
                searchparameters = new Dictionary<string, string>();
            searchparameters["query"] = query;
            if (!string.IsNullOrEmpty(since))
                searchparameters["since"] = since;

            Guid? targetId = null;
            if (searchparameters.ContainsKey("targetid"))
            {
                var id = searchparameters["targetid"];
                targetId = new Guid(id);
            }

            if (string.IsNullOrEmpty(appid))
            {
                List<ActivityDto> res = new List<ActivityDto>();
                foreach (var app in AppAdapters)
                    res.AddRange(app.Value.Search(searchparameters));
                foreach (var dto in res)
                    dto.IsStored = Storage.IsStored(dto.Id, dto.AppId, targetId).HasValue;
                return res;
            }
            // For a single app the IsStored flags are computed the same way as in the all-apps
            // branch.
            var found = AppAdapters[appid].Search(searchparameters).ToList();
            foreach (var dto in found)
                dto.IsStored = Storage.IsStored(dto.Id, dto.AppId, targetId).HasValue;
            return found;
        }
    }
}
