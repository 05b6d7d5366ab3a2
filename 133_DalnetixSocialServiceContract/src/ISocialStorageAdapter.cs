/*
 * Looks up whether an external activity is stored, returning a Guid or null, and stores
 * ActivityDto items.
 */
using Dalnetix.Social.Service.Contract.Dto;
using System;

namespace Dalnetix.Social.Service.Contract
{
    public interface ISocialStorageAdapter
    {
        Guid? IsStored(string extid, string appid, Guid? relatedobjectid = null);

        bool Store(ActivityDto dto, Guid? relatedobjectid);
    }
}
