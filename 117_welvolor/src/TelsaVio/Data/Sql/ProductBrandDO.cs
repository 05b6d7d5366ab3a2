/*
 * Maps product brand rows between SQL Server and ProductBrandVO on top of the generic base
 * data-object class. It supplies the table name and number, a per-column mapping in PopulateColumn
 * and the save parameter list in PrepareSaveParameters as overrides. ListNonEmpty is the only
 * query written here, and it reuses the base PopulateVO for each row.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Data;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core;
using welvolor.dalnetix.Core.Values;
using System.Linq;




namespace TelsaVio.Data.Sql
{
    public class ProductBrandDO : BaseDOgeneric < ProductBrandDO, ProductBrandVO >
    {
        /// <summary>
        /// The table number matches the 0601 suffix on every column and parameter name in this
        /// file.
        /// </summary>
        protected override string TableName
        {
            get
            {
                return "BRAND";
            }
        }

        protected override int TableNo
        {
            get
            {
                return 601;
            }
        }

        public override void PopulateColumn(ProductBrandVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0601":
                    vo.Id = (Guid)value;
                    break;

                case "ID_0023_BRANDTYPE":
                    // Foreign keys become stub VOs holding only the Id, not loaded related
                    // records.
                    vo.Type = new ProductBrandTypeVO((Guid)value);
                    break;

                case "NAME_0601":
                    vo.ProductBrandName = value.ToString();
                    break;

                case "NO_0601":
                    vo.No = value.ToString();
                    break;

                case "IDNO1_0601":
                    vo.IdNo1 = value.ToString();
                    break;

                case "IDNO2_0601":
                    vo.IdNo2 = value.ToString();
                    break;

                case "IDNO3_0601":
                    vo.IdNo3 = value.ToString();
                    break;

                case "ID_0602_MOLECULE":
                    vo.Molecule = new MoleculeVO { Id = (Guid)value };
                    break;

                case "ID_5040_MANUFACTURER":
                    vo.Manufacturer = new ManufacturerVO { Id = (Guid)value };
                    break;

                case "MYBRAND_0601":
                    if (value != null)
                    {
                        // bool.Parse accepts "True" or "False" in any letter case, so a bit column
                        // boxed as bool parses, while text such as "1" throws FormatException.
                        vo.MyBrand = bool.Parse(value.ToString());
                    }
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(ProductBrandVO values)
        {
            return new List<SqlParameter>()
            {
                SqlHelper.createSqlParameter("@ID_0601", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0023_BRANDTYPE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(values.Type)),
                SqlHelper.createSqlParameter("@NAME_0601", SqlDbType.NVarChar, 500, values.ProductBrandName),
                SqlHelper.createSqlParameter("@NO_0601", SqlDbType.VarChar, 20, values.No),
                SqlHelper.createSqlParameter("@IDNO1_0601", SqlDbType.NVarChar, 20, BaseDO.getParameterValue(values.IdNo1)),
                SqlHelper.createSqlParameter("@IDNO2_0601", SqlDbType.NVarChar, 20, BaseDO.getParameterValue(values.IdNo2)),
                SqlHelper.createSqlParameter("@IDNO3_0601", SqlDbType.NVarChar, 20, BaseDO.getParameterValue(values.IdNo3)),
                SqlHelper.createSqlParameter("@ID_0602_MOLECULE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(values.Molecule)),
                SqlHelper.createSqlParameter("@ID_5040_MANUFACTURER", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(values.Manufacturer)),
                SqlHelper.createSqlParameter("@MYBRAND_0601", SqlDbType.NVarChar, 20, BaseDO.getParameterValue(values.MyBrand)),
            };
        }

        public List<ProductBrandVO> ListNonEmpty()
        {
            // Each row from the nonEmpty procedure is passed to the base PopulateVO with true, and
            // the results are collected in row order.
            return SqlHelper.ExecuteDataset("proc_T0601_BRAND_list_nonEmpty", null, CommandType.StoredProcedure, COMMAND_TIMEOUT).Tables[0].Rows.Cast<DataRow>().Select(row => PopulateVO(row, true)).ToList();
        }

        public ProductBrandDO()
        {
        }
    }
}
