/*
 * Adds chain links and distributor codes to the institution import. The base script saves the
 * address and institution. The text appended here then finds the institutions whose IDNO1 equals
 * ExternalID and ExternalID2, retrying ExternalID2 with a leading zero. When the second is found,
 * any ACHAINPROVIDERBMEMBE relation from another institution to the first is replaced by one from
 * the second. Finally, customer codes derived from the saved institution's IDNO1 are registered.
 * CustomizeSQL supplies the zero-prefixed placeholder after the base replacements.
 */
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using Microsoft.Data.SqlClient;
using System;
using System.Text;
using Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers.Fendenix;
using TelsaVio.Data.Sql;
using System.Xml.Serialization;
using Serilog;
using System.Linq;
using System.Collections.Concurrent;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
	public class FendenixICPExporter : FendenixICZExporter
	{		
		protected override string SqlTemplate => base.SqlTemplate + @"
declare @ICP nvarchar(max) = $(ExternalID)
declare @ICZ nvarchar(max) = $(ExternalID2)
declare @ICZ_s_nulou nvarchar(max) = $(ZeroPrefixExternalID2)
declare @ID_0012_ICP uniqueidentifier = (Select ID_0012 from vw_T0012_INSTITUTION where IDNO1_0012 = $(ExternalID))
declare @ID_0012_ICZ uniqueidentifier= (Select ID_0012 from vw_T0012_INSTITUTION where IDNO1_0012 = $(ExternalID2)) 
if @ID_0012_ICZ IS NULL
BEGIN
Set @ID_0012_ICZ = (Select ID_0012 from vw_T0012_INSTITUTION where IDNO1_0012 = $(ZeroPrefixExternalID2))
END
print $(ExternalID) + ' ' + $(ExternalID2) 
If @ID_0012_ICZ IS NOT NULL
BEGIN
declare @relTypeId uniqueidentifier = (select ID_0020 from vw_T0020_RELTYPE WHERE KEY_0020 like 'ACHAINPROVIDERBMEMBE%') 
declare @ID_0022 uniqueidentifier = (Select ID_0022 from T0022_BERELATION where ID_0001_A <> @ID_0012_ICZ and ID_0001_B = @ID_0012_ICP and ID_0020_RELTYPE = @relTypeId)
If @ID_0022 IS NOT NULL
    exec proc_T0022_BERELATION_delete @ID_0022 = @ID_0022, @CHANGEUSER_0001 = $(FileName)
if not exists(Select 1 from T0022_BERELATION where ID_0001_A = @ID_0012_ICZ and ID_0001_B = @ID_0012_ICP and ID_0020_RELTYPE = @relTypeId) 
Exec proc_T0022_BERELATION_save 
 @ID_0022 = null ,
 @ID_0001_A = @ID_0012_ICZ, 
 @ID_0001_B = @ID_0012_ICP,
 @ID_0020_RELTYPE = @relTypeId, 
 @PRIMARY_0022 = 1, 
 @CHANGEUSER_0001  = $(FileName), 
 @VALIDFROM_0001 = null, 
 @VALIDTO_0001 = null 
END

declare @codes table(ID_0012 uniqueidentifier, CUSTOMER_CODE_5011 nvarchar(max), IDNO3_0012 nvarchar(max), VDL_0012 int)
;with base_code(ID_0012, CUSTOMER_CODE_5011, IDNO3_0012, VDL_0012)
as
(
Select 
ID_0012,
-- tenhle kod (ID_OBVERATELE) za podtrzitkem
SUBSTRING(IDNO1_0012, CHARINDEX('_',IDNO1_0012,1)+1,len(IDNO1_0012) - CHARINDEX('_',IDNO1_0012,1)) CUSTOMER_CODE_5011,
IDNO3_0012, 
VDL_0012
 from vw_T0012_INSTITUTION a
 where ID_0012 = @ID_0012
)
Insert Into @codes
Select ID_0012, CUSTOMER_CODE_5011, IDNO3_0012, VDL_0012 from base_code
union
-- pridej kod bez pocatecni 0
Select ID_0012, SUBSTRING(CUSTOMER_CODE_5011,2,LEN(CUSTOMER_CODE_5011)-1), IDNO3_0012, VDL_0012  from base_code
where 
substring(CUSTOMER_CODE_5011,1,1)='0'

INSERT INTO T5011_DISTRIB_INST_CODE(ID_5010_DISTRIBUTOR, ID_0012_INSTITUTION, CUSTOMER_CODE_5011, APPROVED_5011, ADDUSER_5011, CHANGEUSER_5011) 
Select 
(Select ID_5010 from vw_T5010_DISTRIBUTOR), -- predpoklad: 1 distributor
a.ID_0012,
a.CUSTOMER_CODE_5011,
1,
$(FileName),
$(FileName)
 from @codes a
where 
IDNO3_0012 in (N'IČP','PZS')
and VDL_0012 is not null
and not exists(Select 1 from vw_T5011_DISTRIB_INST_CODE dic where dic.ID_0012_INSTITUTION = a.ID_0012 and dic.CUSTOMER_CODE_5011 collate database_default = a.CUSTOMER_CODE_5011 collate database_default )

";

		public override int Export(ProcessFile file)
		{
			// ExportItem, reached through the base loop, picks up this class's longer SqlTemplate
			// and CustomizeSQL by virtual dispatch.
			return base.Export(file);

		}

		protected override string CustomizeSQL(string sql, InstitutionRow item)
		{
			StringBuilder sbSql = new StringBuilder(base.CustomizeSQL(sql, item));
			// For example, ExternalID2 '123' becomes the quoted literal '0123'. Null or empty
			// gives SQL null, so the fallback lookup by IDNO1 finds nothing.
			sbSql.Replace("$(ZeroPrefixExternalID2)", string.IsNullOrEmpty(item.ExternalID2) ? "null" : $"'0{item.ExternalID2.FixSQLString()}'");

			return sbSql.ToString();
		}
	}
}
