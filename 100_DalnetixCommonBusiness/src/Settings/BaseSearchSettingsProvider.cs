/*
 * Pairs BasicSearchSettings with the ModuleSetting-backed provider base, supplying the
 * ParseSettings override that each concrete provider declares.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Settings;

namespace Dalnetix.Common.Business.Settings
{
    public class BaseSearchSettingsProvider : BaseSettingsProvider<BasicSearchSettings>
    {
        public override BasicSearchSettings ParseSettings(ModuleSetting ms)
        {
            throw new NotImplementedException();
        }
    }
}
