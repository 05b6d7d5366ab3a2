/*
 * Reads rows of the PRODUCTGROUP table into ProductGroupVO objects and, through a stored
 * procedure, lists the groups a product belongs to. Saving is refused, because
 * PrepareSaveParameters throws. Its PopulateVO is also called from the product-assignment list.
 * That list fills a group from the same row as the assignment, then loads the group type through
 * TypeDO whenever ProductGroupType was set by this mapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class ProductGroupDO : BaseDOgeneric<ProductGroupDO, ProductGroupVO>
    {
        //table mapping
        protected override int TableNo
        {
            get { return 607; }
        }

        protected override string TableName
        {
            get { return "PRODUCTGROUP"; }
        }

        public override void PopulateColumn(ProductGroupVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0607":
                    vo.Id = (System.Guid)value;
                    break;
                case "NAME_0607":
                    vo.Name = value.ToString();
                    break;
                case "DESCRIPTION_0607":
                    vo.Description = value.ToString();
                    break;
                case "ID_0700_COSTCENTER":
                    vo.CostCenter = new CostCenterVO((System.Guid)value);
                    break;
                case "ID_0023_PRODUCTGROUPTYPE":
                    // ProductAssignmentDO checks ProductGroupType for null before loading the
                    // type, so this case is what makes the type available there.
                    vo.ProductGroupType = new ProductGroupTypeVO((System.Guid)value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns an empty list rather than null when the product has no groups or the procedure
        /// returns no table.
        /// </summary>
        public IEnumerable<ProductGroupVO> GetGroupsOfProduct(Guid productId)
        {
            try
            {
                List<ProductGroupVO> groupList = new List<ProductGroupVO>();

                // Params
                List<SqlParameter> sqlParameters = new List<SqlParameter>();
                sqlParameters.Add(SqlHelper.createSqlParameter("@ID_0600_PRODUCT", System.Data.SqlDbType.UniqueIdentifier, productId));

                DataSet ds = SqlHelper.ExecuteDataset("proc_T0600_PRODUCT_get_product_groups", sqlParameters, CommandType.StoredProcedure, SQL_COMMAND_DEFAULT_TIMEOUT);
                // Checking Tables.Count first keeps Tables[0] from being indexed on a dataset with
                // no tables.
                if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                {
                    return groupList;
                }

                foreach (DataRow dataRow in ds.Tables[0].Rows)
                {
                    ProductGroupVO group = new ProductGroupVO();
                    // Uses the two-argument PopulateVO overload, unlike the finders in the other
                    // DOs, which pass true as a third argument.
                    this.PopulateVO(group, dataRow);
                    groupList.Add(group);
                }

                return groupList;
            }
            catch (Exception)
            {
                // The bare throw rethrows the same exception with its original stack trace, so
                // this block does not change what callers see.
                throw;
            }
        }
        /// <summary>
        /// Any caller that requests save parameters for a product group reaches the throw below,
        /// whatever the VO holds.
        /// </summary>
        protected override System.Collections.Generic.List<SqlParameter> PrepareSaveParameters(ProductGroupVO values)
        {
            // These rows are only read here.
            throw new System.NotSupportedException("Saving product groups is not supported.");
        }
    }
}
