/*
 * Extends the Fendenix ICZ export by saving, for the institution in @ID_0012, a Type2 profile
 * value under the same DF item ID that TalvetixICPExporter uses, unless that exact value is
 * already stored.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
	public class TalvetixICZExporter : FendenixICZExporter
	{
		protected override bool DoNotUpdateContactInfo => true;
		protected override bool SkipUpdateWhenNoChanges => true;

		protected override string SqlTemplate => base.SqlTemplate + $@"
If not exists(Select 1 from vw_T0064_DFVALUE where ID_0061_DFITEM = '{TalvetixICPExporter.Type2ProfileId}' and ID_0001_OWNER = @ID_0012 and VALUE_0064 = $(DF_{TalvetixICPExporter.Type2ProfileId}))
 Exec proc_T0064_DFVALUE_save @ID_0061_DFITEM = '{TalvetixICPExporter.Type2ProfileId}', @ID_0001_OWNER = @ID_0012,  @VALUE_0064 = $(DF_{TalvetixICPExporter.Type2ProfileId}), @CHANGEUSER_0001 = $(FileName)";

		public override int Export(ProcessFile file)
		{
			return base.Export(file);
		}
	}
}
