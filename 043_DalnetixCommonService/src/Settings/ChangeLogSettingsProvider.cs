/*
 * Turns a stored module setting into a change-log settings DTO by wrapping it in
 * ChangeLogModuleSetting and letting that wrapper build the DTO; all other provider behaviour is
 * inherited from BaseSettingsProvider.
 */
using Dalnetix.Common.Business.Settings;

using Dalnetix.Common.Dto.Helper;

using Dalnetix.Common.Service.Contract.Dto;

using Dalnetix.Common.Domain;

using Dalnetix.Common.Service.Contract.Settings;

using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Service.Settings
{
    public class ChangeLogSettingsProvider : BaseSettingsProvider<ChangeLogSettingDto>
    {
        public override ChangeLogSettingDto ParseSettings(ModuleSetting ms)
        {
            return new ChangeLogModuleSetting(ms).CreateDto();
        }
    }
}
