/*
 * Extends the Fendenix person export by saving the Type2 profile value for the person in @ID_0010,
 * unless that exact value is already stored. The two token forms in the appended SQL,
 * $(DF_{Type2ProfileId}) and $({DF_Type2ProfileId}), both expand to the same $(DF_<guid>) token.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
	public class TalvetixPersonExporter : FendenixPersonExporter
	{
		public static string Type2ProfileId = "050be879-a5f2-4fde-b78e-9620f9095b46";
		public static string DF_Type2ProfileId = "DF_" + Type2ProfileId;

		protected override bool DoNotUpdateContactInfo => true;
		protected override bool SkipUpdateWhenNoChanges => true;

		protected override string SqlTemplate => base.SqlTemplate + $@"
If not exists(Select 1 from vw_T0064_DFVALUE where ID_0061_DFITEM = '{Type2ProfileId}' and ID_0001_OWNER = @ID_0010 and VALUE_0064 = $(DF_{Type2ProfileId}))
 Exec proc_T0064_DFVALUE_save @ID_0061_DFITEM = '{Type2ProfileId}', @ID_0001_OWNER = @ID_0010,  @VALUE_0064 = $({DF_Type2ProfileId}), @CHANGEUSER_0001 = $(FileName)";

		public override int Export(ProcessFile file)
		{
			return base.Export(file);
		}
	}
}
