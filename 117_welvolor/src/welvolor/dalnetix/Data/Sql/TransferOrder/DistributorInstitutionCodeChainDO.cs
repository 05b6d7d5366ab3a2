/*
 * Reads distributor code-to-chain records from the T5012 table as
 * DistributorInstitutionCodeChainVO objects. Each query method builds typed parameters, runs
 * inline SQL and turns every returned row into a value object through the inherited PopulateVO.
 * PopulateVO relies on PopulateColumn to map one column at a time. The three queries differ only
 * in their WHERE clause: distributor and chain on a date, distributor and code, or all three.
 * Saving is not supported, because the save-parameter hook throws NotSupportedException.
 */
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrders;
using TelsaVio.Core.Values;


namespace welvolor.dalnetix.Data.Sql.TransferOrder
{
    public class DistributorInstitutionCodeChainDO : BaseDOgeneric<DistributorInstitutionCodeChainDO, DistributorInstitutionCodeChainVO>
    {
        protected override int TableNo
        {
            get { return 5012; }
        }

        protected override string TableName
        {
            get { return "DISTRIB_INST_CODE_CHAIN"; }
        }

        /// <summary>
        /// Maps one column value onto the object. Column names end in this table's number 5012, or
        /// 5010 for the distributor key. Any column not listed falls through the switch and is
        /// ignored.
        /// </summary>
        public override void PopulateColumn(DistributorInstitutionCodeChainVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                // BaseColumns
                case "ID_5012":
                    vo.Id = (Guid) value;
                    break;
                case "ID_5010_DISTRIBUTOR":
                    // This table holds only the distributor id, so a DistributorVO carrying just
                    // that id is created.
                    vo.Distributor = new DistributorVO((Guid) value);
                    break;
                case "DISTRIB_INST_CODE_5012":
                    // The code column is stored on the property named CustomerCode.
                    vo.CustomerCode = (String) value;
                    break;
                case "CHAIN_5012":
                    vo.Chain = (String) value;
                    break;
                case "VALIDFROM_5012":
                    vo.ValidFrom = getDateTimeValue(value);
                    break;
                case "VALIDTO_5012":
                    vo.ValidTo = getDateTimeValue(value);
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(DistributorInstitutionCodeChainVO values)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the rows for one distributor and chain whose validity has not ended before the
        /// given date.
        /// </summary>
        public List<DistributorInstitutionCodeChainVO> ListFor(DistributorVO distributor, String chain, DateTime date)
        {
            List<SqlParameter> sqlParameters = new();
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", SqlDbType.UniqueIdentifier, distributor.Id));
            sqlParameters.Add(SqlHelper.createSqlParameter("@CHAIN_5012", SqlDbType.NVarChar, chain));
            sqlParameters.Add(SqlHelper.createSqlParameter("@DATE", SqlDbType.Date, date));
            // A null VALIDTO is replaced by the far-future literal in the query before the
            // comparison, so open-ended rows always pass. The start date is not part of the
            // filter.
            DataSet ds = SqlHelper.ExecuteDataset("select *\r\nfrom T5012_DISTRIB_INST_CODE_CHAIN dicc\r\nwhere dicc.ID_5010_DISTRIBUTOR = @ID_5010_DISTRIBUTOR\r\n    and dicc.CHAIN_5012 = @CHAIN_5012\r\nand isnull(dicc.VALIDTO_5012, '9999-12-31') >= @date", sqlParameters, CommandType.Text, COMMAND_TIMEOUT);
            List<DistributorInstitutionCodeChainVO> vos = new List<DistributorInstitutionCodeChainVO>();

            // An empty result gives an empty list, never null.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return vos;
            }

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                vos.Add(PopulateVO(row, false));
            }

            return vos;
        }

        /// <summary>
        /// Finds every record for a distributor with the given code, whatever its chain or validity
        /// dates.
        /// </summary>
        public List<DistributorInstitutionCodeChainVO> FindBy(DistributorVO distributor, string code)
        {
            List<SqlParameter> sqlParameters = new();
            // distributor.Id is read directly, so a null distributor throws NullReferenceException
            // before any query runs.
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", SqlDbType.UniqueIdentifier, distributor.Id));
            sqlParameters.Add(SqlHelper.createSqlParameter("@DISTRIB_INST_CODE_5012", SqlDbType.NVarChar, code));
            DataSet ds = SqlHelper.ExecuteDataset("select *\r\nfrom T5012_DISTRIB_INST_CODE_CHAIN dicc\r\nwhere dicc.ID_5010_DISTRIBUTOR = @ID_5010_DISTRIBUTOR\r\n    and dicc.DISTRIB_INST_CODE_5012 = @DISTRIB_INST_CODE_5012", sqlParameters, CommandType.Text, COMMAND_TIMEOUT);
            List<DistributorInstitutionCodeChainVO> vos = new List<DistributorInstitutionCodeChainVO>();

            if (ds.Tables[0].Rows.Count == 0)
            {
                return vos;
            }

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                vos.Add(PopulateVO(row, false));
            }

            return vos;
        }

        /// <summary>
        /// Same lookup as the two-argument FindBy, narrowed further to one chain.
        /// </summary>
        public List<DistributorInstitutionCodeChainVO> FindBy(DistributorVO distributor, string code, String chain)
        {
            List<SqlParameter> sqlParameters = new();
            sqlParameters.Add(SqlHelper.createSqlParameter("@ID_5010_DISTRIBUTOR", SqlDbType.UniqueIdentifier, distributor.Id));
            sqlParameters.Add(SqlHelper.createSqlParameter("@DISTRIB_INST_CODE_5012", SqlDbType.NVarChar, code));
            sqlParameters.Add(SqlHelper.createSqlParameter("@CHAIN_5012", SqlDbType.NVarChar, chain));
            DataSet ds = SqlHelper.ExecuteDataset("select *\r\nfrom T5012_DISTRIB_INST_CODE_CHAIN dicc\r\nwhere dicc.ID_5010_DISTRIBUTOR = @ID_5010_DISTRIBUTOR\r\n    and dicc.DISTRIB_INST_CODE_5012 = @DISTRIB_INST_CODE_5012\r\n    and dicc.CHAIN_5012 = @CHAIN_5012", sqlParameters, CommandType.Text, COMMAND_TIMEOUT);
            List<DistributorInstitutionCodeChainVO> vos = new List<DistributorInstitutionCodeChainVO>();

            if (ds.Tables[0].Rows.Count == 0)
            {
                return vos;
            }

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                vos.Add(PopulateVO(row, false));
            }

            return vos;
        }
    }
}
