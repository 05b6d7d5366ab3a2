/*
 * Defines a source adapter keyed by AppId. It returns ActivityDto items for a timeline, for a
 * search over string parameter dictionaries, or for one id.
 */
using System.Collections.Generic;
using Dalnetix.Social.Service.Contract.Dto;

namespace Dalnetix.Social.Service.Contract
{
    public interface IAppAdapter
    {
        string AppId { get; set; }

        IList<ActivityDto> GetTimeLine(IDictionary<string, string> parameters);

        IList<ActivityDto> Search(IDictionary<string, string> searchparameters);

        ActivityDto Get(string id);
    }
}
