using System;
using System.Collections.Generic;
using Dalnetix.Social.Service.Contract.Dto;

namespace Dalnetix.Social.Service.Contract
{
    public interface ISocialAggregatorService
    {
        /// <summary>
        /// Search
        /// </summary>
        /// <param name="query">Search term</param>
        /// <param name="since">Date</param>
        /// <param name="searchparameters">See search parameters in the apps</param>
        /// <param name="appid">Eg give enn as parameters to the enn service only</param>
        /// <returns></returns>
        IList<ActivityDto> Search(string query, string since, IDictionary<string, string> searchparameters, string appid);

        /// <summary>
        /// Takes the same since, searchparameters and appid arguments as Search.
        /// </summary>
        IList<ActivityDto> GetUserTimeLine(string username, string since, IDictionary<string, string> searchparameters, string appid);

        /// <summary>
        /// The activity is saved against targetid, which is required here. In Get, targetid is
        /// optional.
        /// </summary>
        bool Store(string appid, string actid, Guid targetid);

        ActivityDto Get(string appid, string actid, Guid? targetid = null);
    }
}
