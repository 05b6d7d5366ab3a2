using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Dashboard.Domain;
using Dalnetix.Dashboard.Service.Contract.Dto;
using Dalnetix.Dashboard.Service.Dto.Helper;

namespace Dalnetix.Dashboard.Service.Settings;

/// <summary>
/// Parses a raw module setting into the dashboard settings DTO, using the domain settings object to
/// read it and then mapping that object to the DTO.
/// </summary>
public class DashboardSettingsProvider : BaseSettingsProvider<DashboardSettingsDto>
{
    public override DashboardSettingsDto ParseSettings(ModuleSetting ms)
    {
        return new DashboardModuleSettings(ms).CreateDto();
    }
}
