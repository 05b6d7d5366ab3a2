/*
 * Holds a date for each user group id. The list starts empty, so callers can add to it without
 * first checking for null.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Settings
{
    public class HistoricalDataSettings
    {
        public IList<KeyValuePair<Guid, DateTime>> DataVisibilityDateForUserGroup;

        public HistoricalDataSettings()
        {
            DataVisibilityDateForUserGroup = new List<KeyValuePair<Guid, DateTime>>();
        }
    }
}
