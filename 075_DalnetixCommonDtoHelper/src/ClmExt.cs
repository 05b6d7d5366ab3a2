/*
 * Copies the AuditExecution and MlrBlockUnstampedDownload settings into a module settings transfer
 * object.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Dto.Helper
{
	public static class ClmExt
	{
		public static ClmModuleSettingDto CreateDto(this ClmModuleSettings obj)
		{
			return new ClmModuleSettingDto
			{
				AuditExecution = obj.AuditExecution,
				MlrBlockUnstampedDownload = obj.MlrBlockUnstampedDownload
			};
		}
	}
}
