/*
 * Maps one product–molecule row, which holds a product's molecule with its mass and volume amounts
 * and units, to and from a ProductMoleculeVO for the generic base data object. PopulateColumn sets
 * one property for each known column name. PrepareSaveParameters emits the same columns as typed
 * SQL parameters, so a column added to one method normally needs adding to the other.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using System.Data;
using TelsaVio.Core.Values;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql
{
    public class ProductMoleculeDO : BaseDOgeneric<ProductMoleculeDO, ProductMoleculeVO>
    {
        protected override int TableNo
        {
            get { return 604; }
        }

        protected override string TableName
        {
            get { return "PRODUCTMOLECULE"; }
        }

        /// <summary>
        /// Mass is cast to a plain decimal but Volume to a nullable decimal. Both casts succeed on
        /// a boxed decimal, and any other boxed type throws.
        /// </summary>
        public override void PopulateColumn(ProductMoleculeVO vo, string columnName, Object value)
        {
            switch (columnName)
            {
                case "ID_0604": vo.Id = (Guid)value; break;
                case "IDNO1_0604": vo.Idno1 = (string)value; break;
                case "MASS_UNIT_0604": vo.MassUnit = (string)value; break;
                case "MASS_0604": vo.Mass = (System.Decimal)value; break;
                case "VOLUME_UNIT_0604": vo.VolumeUnit = (string)value; break;
                case "VOLUME_0604": vo.Volume = (System.Nullable<System.Decimal>)value; break;
                case "ID_0600_PRODUCT": vo.Product = new ProductVO((Guid)(value)); break;
                case "ID_0602_MOLECULE": vo.Molecule = new MoleculeVO((Guid)(value)); break;

            }
        }

        /// <summary>
        /// The unit columns are sized to 10 characters and Idno1 to 250. The product and molecule
        /// references go through getParameterValue instead of being dereferenced here.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(ProductMoleculeVO values)
        {
            List<SqlParameter> list = new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0604", SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@IDNO1_0604", SqlDbType.NVarChar, 250, values.Idno1),
                SqlHelper.createSqlParameter("@MASS_UNIT_0604", SqlDbType.NVarChar, 10, values.MassUnit),
                SqlHelper.createSqlParameter("@MASS_0604", SqlDbType.Decimal, values.Mass), 
                SqlHelper.createSqlParameter("@VOLUME_UNIT_0604", SqlDbType.NVarChar, 10, values.VolumeUnit),
                SqlHelper.createSqlParameter("@VOLUME_0604", SqlDbType.Decimal, values.Volume),
                SqlHelper.createSqlParameter("@ID_0600_PRODUCT", SqlDbType.UniqueIdentifier, getParameterValue(values.Product)), 
                SqlHelper.createSqlParameter("@ID_0602_MOLECULE", SqlDbType.UniqueIdentifier, getParameterValue(values.Molecule))
            };
            return list;
        }
    }
}
