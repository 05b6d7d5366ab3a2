/*
 * Maps rows of the IMS_PACK table, table number 5005, to ImsPackVO and back. PopulateColumn turns
 * each foreign-key column into a reference object that carries only its Guid.
 * PrepareSaveParameters reverses this, passing each reference through getParameterValue and the
 * two text fields as NVarChar.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql {
    public class ImsPackDO : BaseDOgeneric<ImsPackDO, ImsPackVO> {
        protected override string TableName {
            get {
                return "IMS_PACK";
            }
        }

        protected override int TableNo {
            get {
                return 5005;
            }
        }
        
        public override void PopulateColumn(ImsPackVO vo, string columnName, object value) {
            // Every reference property is built from the Guid alone, e.g. ID_0602_MOLECULE yields
            // a MoleculeVO whose only input is that id, so other fields of the referenced object
            // are not filled here. Unknown columns are ignored, and a value of another type fails
            // its cast.
            switch(columnName) {
                case "ID_5005":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0023_ATC4":
                    vo.Atc4 = new TypeVO((Guid)value);
                    break;
                case "ID_0023_ATC5":
                    vo.Atc5 = new TypeVO((Guid)value);
                    break;
                case "ID_0023_IMS_PRODUCT":
                    vo.ImsProduct = new TypeVO((Guid)value);
                    break;
                case "ID_0602_MOLECULE":
                    vo.Molecule = new MoleculeVO((Guid)value);
                    break;
                case "ID_5040_MANUFACTURER":
                    vo.Manufacturer = new ManufacturerVO((Guid)value);
                    break;
                case "SUKL_5005":
                    vo.Sukl = (string)value;
                    break;
                case "PACK_5005":
                    vo.Pack = (string)value;
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(ImsPackVO values) {
            return new List<SqlParameter>
                   {                     
                     SqlHelper.createSqlParameter("@ID_5005", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                     SqlHelper.createSqlParameter("@ID_0023_ATC4", SqlDbType.UniqueIdentifier, getParameterValue(values.Atc4)),
                     SqlHelper.createSqlParameter("@ID_0023_ATC5", SqlDbType.UniqueIdentifier, getParameterValue(values.Atc5)),
                     SqlHelper.createSqlParameter("@ID_0023_IMS_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(values.ImsProduct)),
                     SqlHelper.createSqlParameter("@ID_0602_MOLECULE", SqlDbType.UniqueIdentifier, getParameterValue(values.Molecule)),
                     SqlHelper.createSqlParameter("@ID_5040_MANUFACTURER", SqlDbType.UniqueIdentifier, getParameterValue(values.Manufacturer)),
                     SqlHelper.createSqlParameter("@SUKL_5005", SqlDbType.NVarChar, values.Sukl),
                     SqlHelper.createSqlParameter("@PACK_5005", SqlDbType.NVarChar, values.Pack),                     
                   };
        }
    }
}
