using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    /// <summary>
    /// Unlike the other classes in this layer, this one maps its columns by hand and keeps its own
    /// single instance.
    /// </summary>
    public class ProductAssignmentDO : BaseDO
    {
        #region ProductAssignment DO methods

        /// <summary>
        /// Instance of this class.
        /// </summary>
        private static ProductAssignmentDO _instance;

        /// <summary>
        /// Private constructor, to prevent outside instantiation.
        /// </summary>
        private ProductAssignmentDO()
        {
        }

        /// <summary>
        /// Class instance.
        /// </summary>
        public static ProductAssignmentDO Instance
        {
            get
            {
                // The instance is created on first use without locking, so two threads reading it
                // at the same moment can each create one.
                if (_instance == null)
                    _instance = new ProductAssignmentDO();
                return _instance;
            }
            // The setter allows replacing the shared instance, for example with a substitute.
            set
            {
                _instance = value;
            }
        }


        /// <summary>
        /// method that populates the Value object with data stored in the datarow
        /// </summary>
        /// <param name="vo">Value object for the product assignment</param>
        /// <param name="dr">Datarow from the database</param>
        public void populateVO(ProductAssignmentVO vo, DataRow dr)
        {
            // This overload leaves the base fields out, so the object it fills is marked as not
            // loaded.
            this.populateVO(vo, dr, false);
        }

        /// <summary>
        /// method that populates the Value object with data stored in the datarow
        /// </summary>
        /// <param name="vo">Value object for the product assignment</param>
        /// <param name="dr">Datarow from the database</param>
        /// <param name="populateBaseVO">knob to determine whether or not the specific base vo should be also populated</param>
        public void populateVO(ProductAssignmentVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn column in dr.Table.Columns)
            {
                // Null columns are skipped, so the matching properties keep whatever value they
                // had before.
                if (dr[column] != System.DBNull.Value)
                {
                    if (populateBaseVO)
                    {
                        // The base fields are filled column by column, before the specific switch
                        // below.
                        this.populateBaseValueObject(vo, column, dr);
                    }
                    switch (column.ColumnName)
                    {
                        case "ID_0608":
                            vo.Id = (Guid)dr[column];
                            break;
                        case "ID_0600_PRODUCT":
                            vo.Product = new ProductVO((Guid)dr[column]);
                            break;
                        case "ID_0607_PRODUCTGROUP":
                            vo.Group = new ProductGroupVO((Guid)dr[column]);
                            break;
                        case "WEIGHT_0608":
                            // The weight is parsed from its text form, so the result depends on
                            // the number format of the current culture.
                            vo.Weight = Double.Parse(dr[column].ToString());
                            break;
                        case "VALIDFROM_0608":
                            vo.ValidFrom = Convert.ToDateTime(dr[column]);
                            break;
                        case "VALIDTO_0608":
                            vo.ValidTo = Convert.ToDateTime(dr[column]);
                            break;
                    }
                }
            }

            // The loaded flag only says whether the base fields were filled, not whether any
            // column matched.
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Method that finds and populates the data of the provided product assignment.
        /// </summary>
        /// <param name="vo">The product assignment that is to be populated.</param>
        /// <returns>A bool stating whether the product assignment was found or not.</returns>
        public bool find(ProductAssignmentVO vo)
        {
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = SqlHelper.createSqlParameter("@ID_0608", SqlDbType.UniqueIdentifier, vo.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0608_PRODUCTGROUP_ITEM_find", parameters, CommandType.StoredProcedure, SQL_COMMAND_DEFAULT_TIMEOUT);
            // A missing row returns false and leaves the value object unchanged.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            this.populateVO(vo, ds.Tables[0].Rows[0], true);

            return true;
        }


        public List<ProductAssignmentVO> list(List<ProductGroupVO> productGroupList, DateTime pDate)
        {
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // The groups are sent as one text list of ids; this one uses VarChar where the print
            // template lists use NVarChar.
            sqlParameters.Add(SqlHelper.createSqlParameter("@LIST_ID_0607_PRODUCTGROUP", SqlDbType.VarChar, buildIdListSQL(productGroupList, false)));
            sqlParameters.Add(SqlHelper.createSqlParameter("@DATE", SqlDbType.DateTime, pDate));

            DataSet dataSet =
                SqlHelper.ExecuteDataset("proc_T0608_PRODUCTGROUP_ITEM_list_for_group_and_date", sqlParameters.ToArray(), 
                                             CommandType.StoredProcedure, SQL_COMMAND_DEFAULT_TIMEOUT);
            // A missing dataset gives null, while a dataset with no rows gives an empty list.
            if (dataSet == null || dataSet.Tables.Count == 0)
            {
                return null;
            }

            List<ProductAssignmentVO> productAssignmentVOs = new List<ProductAssignmentVO>();
            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                ProductAssignmentVO productAssignmentVO = new ProductAssignmentVO();
                populateVO(productAssignmentVO, dr);
                productAssignmentVOs.Add(productAssignmentVO);
            }

            return productAssignmentVOs;
        }

        /// <summary>
        /// Method that returns the list of all assignments available in the system.
        /// </summary>
        /// <returns>list of all asggnments in the system</returns>
        public List<ProductAssignmentVO> list()
        {
            DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0608_PRODUCTGROUP_ITEM_list", null, 
                                                           CommandType.StoredProcedure, SQL_COMMAND_DEFAULT_TIMEOUT);
            // Null when nothing came back, an empty list when the table has no rows.
            if (dataSet == null || dataSet.Tables.Count == 0)
            {
                return null;
            }

            List<ProductAssignmentVO> productAssignmentVOs = new List<ProductAssignmentVO>();
            foreach (DataRow dr in dataSet.Tables[0].Rows)
            {
                ProductAssignmentVO productAssignmentVO = new ProductAssignmentVO();
                populateVO(productAssignmentVO, dr);

                // The same row also carries the group's columns, so the group already created by
                // populateVO is filled from it.
                welvolor.dalnetix.Data.Sql.ProductGroupDO.Instance.PopulateVO(productAssignmentVO.Group, dr);
                // A group type exists only if the row had a group type id column.
                if (productAssignmentVO.Group.ProductGroupType != null)
                {
                    // The type's own columns are read from the same row.
                    TypeDO.Instance.populateVO(productAssignmentVO.Group.ProductGroupType, dr);
                }
                   
                 
                productAssignmentVOs.Add(productAssignmentVO);
            }

            return productAssignmentVOs;
        }

        #endregion
    }
}
