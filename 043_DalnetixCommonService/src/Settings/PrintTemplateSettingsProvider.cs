/*
 * Turns a stored module setting into a print-template settings DTO by wrapping it in
 * PrintTemplateSetting and letting that wrapper build the DTO; all other provider behaviour is
 * inherited from BaseSettingsProvider.
 */
using Dalnetix.Common.Dto.Helper;

using Dalnetix.Common.Business.Settings;

using Dalnetix.Common.Service.Contract.Dto;

using Dalnetix.Common.Domain;

using Dalnetix.Common.Service.Contract.Settings;

using Spring.Transaction.Interceptor;

namespace Dalnetix.Common.Service.Settings
{
    public class PrintTemplateSettingsProvider : BaseSettingsProvider<PrintTemplateSettingDto>
    {
        public override PrintTemplateSettingDto ParseSettings(ModuleSetting ms)
        {
            return new PrintTemplateSetting(ms).CreateDto();
        }
    }
}
