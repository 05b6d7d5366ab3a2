/*
 * Reads per-user-group visibility start dates from the transaction-data-visibility element into
 * HistoricalDataSettings. Each child element gives a user-group Guid and a date-from value, and
 * dates parsed without a kind are passed through ToUtcDate before being stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Dalnetix.Core;

namespace Dalnetix.Common.Business.Settings
{
    using Dalnetix.Common.Service.Contract.Settings;

    public class HistoricalDataSettingsProvider : BaseSettingsProvider<HistoricalDataSettings>
    {
        private const string TransactionDataVisibilityKey = "transaction-data-visibility";
        private const string UserGroupKey = "user-group";
        private const string DateFromKey = "date-from";

        public override HistoricalDataSettings ParseSettings(Dalnetix.Common.Domain.ModuleSetting ms)
        {
            return new HistoricalDataSettings{
                     DataVisibilityDateForUserGroup = this.ParseDataVisibilityElement(ms),
            };
        }

        /// <summary>
        /// Returns an empty list when the element is absent; an invalid user-group Guid or an
        /// unparsable date throws and stops the whole parse.
        /// </summary>
        private IList<KeyValuePair<Guid, DateTime>> ParseDataVisibilityElement(Dalnetix.Common.Domain.ModuleSetting ms)
        {
            List<KeyValuePair<Guid, DateTime>> visUserGroups = new List<KeyValuePair<Guid, DateTime>>();
            var elsOld = ms.Data.Root.Element(TransactionDataVisibilityKey);
            if (elsOld != null)
            {
                // Only the direct child elements are read; text and comment nodes are skipped.
                foreach (XElement el in elsOld.Elements())
                {
                    var userGroup = Guid.Parse(((string)el.Attribute(UserGroupKey)));
                    // DateTime.Parse uses the current culture, so the accepted date formats depend
                    // on the thread's culture; only Unspecified results are converted, while Utc
                    // or Local kinds are kept as parsed.
                    var dateFrom = DateTime.Parse(((string)el.Attribute(DateFromKey)));
                    if (dateFrom.Kind == DateTimeKind.Unspecified)
                    {
                        dateFrom = dateFrom.ToUtcDate();
                    }
                    
                    visUserGroups.Add(new KeyValuePair<Guid, DateTime>(userGroup, dateFrom));
                }
            }

            return visUserGroups;
        }
    }
}
