/*
 * IAppAdapter for Twitter whose AppId is fixed to "twitter", the value NoteStorageAdapter checks
 * for. Timeline, search and single-activity lookup all throw NotImplementedException, so any
 * aggregator call routed to this adapter fails.
 */
using Dalnetix.Social.Service.Contract;
using Dalnetix.Social.Service.Contract.Dto;
using System.Collections.Generic;

namespace Dalnetix.Social.Service
{
    public class TwitterAdapter : IAppAdapter
    {
        public string ConsumerKey { get; set; }

        public string ConsumerSecret { get; set; }

        public string AccessToken { get; set; }

        public string AccessSecret { get; set; }

        public string AppId
        {
            get { return "twitter"; }
            // AppId can only be read; assigning it throws.
            set { throw new System.NotImplementedException(); }
        }

        public IList<ActivityDto> GetTimeLine(IDictionary<string, string> parameters)
        {
            throw new System.NotImplementedException("Was not migrated to .NET Core");
        }

        public IList<ActivityDto> Search(IDictionary<string, string> parameters)
        {
            throw new System.NotImplementedException("Was not migrated to .NET Core");
        }

        /// <summary>
        /// Appends p to query with a space before it, except for the first term, and clears first
        /// after that term. Example: starting from "x" with first true, adding "a" then "b" gives
        /// "xa b".
        /// </summary>
        private void AddQueryParameter(ref string query, string p, ref bool first)
        {
            if (!first)
                query += " ";
            else
                first = false;

            query += p;
        }

        public ActivityDto Get(string id)
        {
            throw new System.NotImplementedException("Was not migrated to .NET Core");
        }
    }
}
