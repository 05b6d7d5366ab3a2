/*
 * Reads rows of the PRODUCTGROUP_SPECIALIZATION table, which link a product group to a
 * specialization for a validity period, into ProductGroupSpecializationVO objects. Writing is
 * refused, because PrepareSaveParameters throws.
 */
using System;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class ProductGroupSpecializationDO : BaseDOgeneric<ProductGroupSpecializationDO, ProductGroupSpecializationVO>
    {
        //table mapping
        protected override int TableNo
        {
            get { return 609; }
        }

        protected override string TableName
        {
            get { return "PRODUCTGROUP_SPECIALIZATION"; }
        }

        public override void PopulateColumn(ProductGroupSpecializationVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0609":
                    vo.Id = (System.Guid)value;
                    break;
                case "ID_0607_PRODUCTGROUP":
                    // Both links are VOs built from their foreign-key ids alone.
                    vo.ProductGroup = new ProductGroupVO((System.Guid)value);
                    break;
                case "ID_1001_SPECIALIZATION":
                    vo.Specialization = new SpecializationVO((System.Guid)value);
                    break;
                case "VALIDFROM_0609":
                    // Dates are converted with Convert.ToDateTime rather than the base helper
                    // getDateTimeValue used in PrintTemplateRoleDO; a value that cannot be
                    // converted throws.
                    vo.ValidFrom = Convert.ToDateTime(value);
                    break;
                case "VALIDTO_0609":
                    vo.ValidTo = Convert.ToDateTime(value);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Any caller that requests save parameters gets NotSupportedException, regardless of the
        /// VO's contents.
        /// </summary>
        protected override System.Collections.Generic.List<SqlParameter> PrepareSaveParameters(ProductGroupSpecializationVO values)
        {
            // These rows are only read here.
            throw new System.NotSupportedException("Saving product group specializations is not supported.");
        }
    }
}
