/*
 * Search list settings, held as a property and also read or written per nullable user id.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Settings;

public interface ISearchListSettingsProvider
{
    SearchListSettings? Settings { get; set; }
    SearchListSettings? GetSettings(Guid? userid);
    void SetSettings(Guid? userid, SearchListSettings settings);
}
