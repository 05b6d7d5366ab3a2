/*
 * Copies the change-log module setting's disabled type log list into a settings transfer object.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dto.Helper
{
	public static class ChangeLogExt
	{
		public static ChangeLogSettingDto CreateDto(this ChangeLogModuleSetting obj)
		{
			return new ChangeLogSettingDto
			{
				DisabledBeTypeLogList = obj.DisabledBeTypeLogList,
			};
		}
	}
}
