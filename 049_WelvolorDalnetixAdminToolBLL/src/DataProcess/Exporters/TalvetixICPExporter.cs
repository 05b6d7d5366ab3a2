/*
 * Extends the Fendenix ICP export with three DF profile values stored for the institution in
 * @ID_0012. They are the Type2 profile from the $(DF_<Type2ProfileId>) token, an ICP value taken
 * from ExternalID, and a Garant ODB value taken from the item's profiles. SqlTemplate appends this
 * SQL to the base template. CustomizeSQL runs the base customization first and then fills
 * $(HodnotaProfiluICP) and $(HodnotaProfiluGarantODB).
 */
using System.Text;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Talvetix;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
	public class TalvetixICPExporter : FendenixICPExporter
	{
		/// <summary>
		/// TalvetixICZExporter also uses this DF item ID, so ICZ and ICP institutions store Type2
		/// under the same item.
		/// </summary>
		public static string Type2ProfileId = "a619d627-145d-4a03-ba7c-2010445336f3";
		public static string DF_Type2ProfileId = "DF_" + Type2ProfileId;
		protected override bool DoNotUpdateContactInfo => true;
		protected override bool SkipUpdateWhenNoChanges => true;
		public static string ICPProfileId = "309B37F5-F031-439C-A3B2-27C28A140C0C";

		protected override string SqlTemplate => base.SqlTemplate + $@"
If not exists(Select 1 from vw_T0064_DFVALUE where ID_0061_DFITEM = '{Type2ProfileId}' and ID_0001_OWNER = @ID_0012 and VALUE_0064 = $(DF_{Type2ProfileId}))
 Exec proc_T0064_DFVALUE_save @ID_0061_DFITEM = '{Type2ProfileId}', @ID_0001_OWNER = @ID_0012,  @VALUE_0064 = $(DF_{Type2ProfileId}), @CHANGEUSER_0001 = $(FileName)
/*309B37F5-F031-439C-A3B2-27C28A140C0C	IČP */
If not exists(Select 1 from vw_T0064_DFVALUE where ID_0061_DFITEM = '{ICPProfileId}' and ID_0001_OWNER = @ID_0012 and VALUE_0064 = $(HodnotaProfiluICP))
 Exec proc_T0064_DFVALUE_save @ID_0061_DFITEM = '{ICPProfileId}', @ID_0001_OWNER = @ID_0012,  @VALUE_0064 = $(HodnotaProfiluICP), @CHANGEUSER_0001 = $(FileName)
/* Garant ODB */
If $(HodnotaProfiluGarantODB) IS NOT NULL and not exists(Select 1 from vw_T0064_DFVALUE where ID_0061_DFITEM = '{Talvetix_VZP_ICZICPPersonProcessor.GarantODBProfileId}' and ID_0001_OWNER = @ID_0012 and VALUE_0064 = $(HodnotaProfiluGarantODB))
 Exec proc_T0064_DFVALUE_save @ID_0061_DFITEM = '{Talvetix_VZP_ICZICPPersonProcessor.GarantODBProfileId}', @ID_0001_OWNER = @ID_0012,  @VALUE_0064 = $(HodnotaProfiluGarantODB), @CHANGEUSER_0001 = $(FileName)
";

		public override int Export(ProcessFile file)
		{
			return base.Export(file);
		}

		protected override string CustomizeSQL(string sql, InstitutionRow item)
		{
			var sb = new StringBuilder(base.CustomizeSQL(sql, item));
			// The ICP value is the second underscore-separated part of ExternalID, so 111_222_333
			// gives '222'. An ExternalID with no underscore makes the [1] index throw.
			sb.Replace("$(HodnotaProfiluICP)", "'"+item.ExternalID.Split('_')[1].FixSQLString()+"'");

			// Takes the first profile whose Name equals the Garant ODB token name. No match, a
			// null value or an empty value yields null, which makes the SQL skip that save.
			var garantODBValue = item.Profiles.Where(p => p.Name == Talvetix_VZP_ICZICPPersonProcessor.DF_GarantODBProfileId).Select(p => p.Value).FirstOrDefault();
			sb.Replace("$(HodnotaProfiluGarantODB)", string.IsNullOrEmpty(garantODBValue)? "null" : "'" + garantODBValue.FixSQLString() + "'");

			return sb.ToString();
		}
	}
}
