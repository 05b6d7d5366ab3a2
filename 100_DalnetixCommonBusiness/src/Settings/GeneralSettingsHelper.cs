/*
 * Decides whether results for a user are filtered by tag, combining the FilterByTags general
 * setting with the user's entries from the UserTags lookup keyed by user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Business.Settings
{
    public class GeneralSettingsHelper
    {
        public GeneralSettingsProvider GeneralSettingsProvider { get; set; }
        public Dalnetix.Security.Service.Contract.ISecurityService SecurityService { get; set; }

        public GeneralSettingsHelper()
        {

        }

        /// <summary>
        /// False with null tags when FilterByTags is off or any of the user's tags has SeeAll;
        /// otherwise true with the distinct tag ids, e.g. tags A, A, B give [A, B].
        /// </summary>
        public bool GetFilterByTag(Guid userid,out List<Guid> userTags)
        {
            bool res = false;
            userTags = null;
            if (GeneralSettingsProvider.Settings.FilterByTags)
            {
                var uts = Dalnetix.Common.Service.Contract.ET.UserTags.ET[userid];
                if (!uts.Any(ut=>ut.SeeAll))
                {
                    userTags = uts.Select(t => t.Id).Distinct().ToList();
                    res = true;
                } 
            }
            return res;
        }
    }


}
