/*
 * Adds a single CLMData lookup by group, frame and question keys within one activity, and a
 * listing per presentation and activity.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ICLMDataDao : IDao<CLMData>
    {
        CLMData Find(string grpkey, string framekey, string questionkey, Guid actid);
        IList<CLMData> FindForPresentation(Guid presid, Guid actid);
    }
}
