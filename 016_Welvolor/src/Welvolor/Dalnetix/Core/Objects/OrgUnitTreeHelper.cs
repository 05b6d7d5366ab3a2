/*
 * Builds an organisation tree from one DataSet fetched from UserBO. Table 0 holds the root units,
 * table 1 holds parent-to-child links and table 2 holds users per unit. The constructor loads the
 * set, and refreshDataSet replaces it. The list methods then filter the cached tables in memory
 * without going back to the source. Each row becomes an OrgUnitInfo or a UserInfo. Optional
 * columns are read only when the table has them. Database nulls become null strings,
 * DateTime.MinValue for start dates and DateTime.MaxValue for end dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Functionality for working with a tree 
    /// </summary>
    public class OrgUnitTreeHelper
    {

        /// <summary>
        /// Shared by all list methods, which index its tables by position: 0 for roots, 1 for
        /// children, 2 for users.
        /// </summary>
        public DataSet CostCenters { get; set; }

        /// <summary>
        /// Loading in the constructor means the list methods can run right after construction.
        /// </summary>
        public OrgUnitTreeHelper()
        {
            refreshDataSet();
        }

        /// <summary>
        /// Reloads the cost center data set.
        /// </summary>
        public void refreshDataSet()
        {
            CostCenters = UserBO.listAllPersonNamesUnderCostCenters();
        }

        /// <summary>
        /// Returns the direct children of pParent only, sorted by CHILD_NAME. Walking deeper means
        /// calling this again for each child.
        /// </summary>
        public List<OrgUnitInfo> listChildOrgUnits(OrgUnitInfo pParent)
        {
            List<OrgUnitInfo> list = new List<OrgUnitInfo>();

            // The id is quoted in the filter text. A parent with id g gives the filter
            // PARENT_ID='g', which matches every link row for that parent.
            DataRow[] rows = CostCenters.Tables[1].Select(String.Format("PARENT_ID='{0}'", pParent.Id), "CHILD_NAME");

            foreach (DataRow row in rows)
            {
                OrgUnitInfo org = new OrgUnitInfo((Guid)row["CHILD_ID"]);              
                // CHILD_NAME and CHILD_FLAG are read on every row without a column check, while
                // the TREE_ and PARENT_ columns below are optional.
                org.OrgUnitName = row["CHILD_NAME"] == DBNull.Value ? null : (String)row["CHILD_NAME"];
                org.Flag = row["CHILD_FLAG"] == DBNull.Value ? null : (String)row["CHILD_FLAG"];                
                // Column checks let the same code read result sets with or without the tree
                // validity and flag columns. When a column is absent, the matching property is not
                // set.
                if (CostCenters.Tables[1].Columns.Contains("TREE_FLAG"))
                {
                    org.TreeFlag = row["TREE_FLAG"] == DBNull.Value ? null : (String)row["TREE_FLAG"];
                }

                if (CostCenters.Tables[1].Columns.Contains("TREE_VALIDFROM"))
                {
                    // A null start becomes DateTime.MinValue and a null end becomes
                    // DateTime.MaxValue, so a missing bound reads as the widest possible range.
                    org.TreeValidFrom = row["TREE_VALIDFROM"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["TREE_VALIDFROM"];
                }

                if (CostCenters.Tables[1].Columns.Contains("TREE_VALIDTO"))
                {
                    org.TreeValidTo = row["TREE_VALIDTO"] == DBNull.Value ? DateTime.MaxValue : (DateTime)row["TREE_VALIDTO"];
                }

                if (CostCenters.Tables[1].Columns.Contains("PARENT_FLAG"))
                {
                    org.ParentFlag = row["PARENT_FLAG"] == DBNull.Value ? null : (String)row["PARENT_FLAG"];
                }

                list.Add(org);
            }

            return list;
        }

        /// <summary>
        /// Returns an empty list when the DataSet has no tables. Otherwise every row of table 0
        /// becomes a root, in table order, because Select() is given no sort.
        /// </summary>
        public List<OrgUnitInfo> listRootOrgUnits()
        {
            List<OrgUnitInfo> list = new List<OrgUnitInfo>();


            if (CostCenters.Tables.Count == 0)
            {
                return list;
            }

            try
            {
                DataRow[] rows = CostCenters.Tables[0].Select();

                foreach (DataRow row in rows)
                {
                    OrgUnitInfo org = new OrgUnitInfo((Guid)row["ROOT_ID"]);
                    org.OrgUnitName = row["ROOT_NAME"] == DBNull.Value ? null : (String)row["ROOT_NAME"];
                    org.Flag = row["ROOT_FLAG"] == DBNull.Value ? null : (String)row["ROOT_FLAG"];                    
                    if (CostCenters.Tables[0].Columns.Contains("TREE_FLAG"))
                    {
                        org.TreeFlag = row["TREE_FLAG"] == DBNull.Value ? null : (String)row["TREE_FLAG"];
                    }

                    // Roots carry their own ROOT_ validity in ValidFrom/ValidTo and, separately,
                    // the tree link validity in TreeValidFrom/TreeValidTo.
                    if (CostCenters.Tables[0].Columns.Contains("ROOT_VALIDFROM"))
                    {
                        org.ValidFrom = row["ROOT_VALIDFROM"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["ROOT_VALIDFROM"];
                    }

                    if (CostCenters.Tables[0].Columns.Contains("ROOT_VALIDTO"))
                    {
                        org.ValidTo = row["ROOT_VALIDTO"] == DBNull.Value ? DateTime.MaxValue : (DateTime)row["ROOT_VALIDTO"];
                    }


                    if (CostCenters.Tables[0].Columns.Contains("TREE_VALIDFROM"))
                    {
                        org.TreeValidFrom = row["TREE_VALIDFROM"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["TREE_VALIDFROM"];
                    }

                    if (CostCenters.Tables[0].Columns.Contains("TREE_VALIDTO"))
                    {
                        org.TreeValidTo = row["TREE_VALIDTO"] == DBNull.Value ? DateTime.MaxValue : (DateTime)row["TREE_VALIDTO"];
                    }

                    list.Add(org);
                }

                return list;
            }
            catch (Exception x)
            {
                throw x;
            }
        }


        /// <summary>
        /// Lists the users whose ID_0100 equals the unit's id, sorted by SORTNAME_0010.
        /// </summary>
        public List<UserInfo> listUsersInOrgUnit(OrgUnitInfo orgVO)
        {
            List<UserInfo> list = new List<UserInfo>();

            // Same quoted-id filter as for children, applied to table 2.
            DataRow[] rows = CostCenters.Tables[2].Select(String.Format("ID_0100='{0}'", orgVO.Id), "SORTNAME_0010");

            foreach (DataRow row in rows)
            {
                UserInfo user = new UserInfo((Guid)row["ID_0090"]);
               
                user.UserName = row["SORTNAME_0010"] == DBNull.Value ? null : (String)row["SORTNAME_0010"];
				
                if (row.Table.Columns.Contains("LOGIN_0090"))
                {
                    // Unlike the other string columns, a null login becomes an empty string rather
                    // than null.
                    user.LoginName = row["LOGIN_0090"] == DBNull.Value ? "" : (String)row["LOGIN_0090"];
                }

                user.Flag = row["FLAG_0090"] == DBNull.Value ? null : (String)row["FLAG_0090"];

                if (CostCenters.Tables[2].Columns.Contains("BEORGUNIT_FLAG"))
                {
                    user.BeorgunitFlag = row["BEORGUNIT_FLAG"] == DBNull.Value ? null : (String)row["BEORGUNIT_FLAG"];
                }

                if (CostCenters.Tables[2].Columns.Contains("BEORGUNIT_VALIDFROM"))
                {
                    user.BeorgunitValidFrom = row["BEORGUNIT_VALIDFROM"] == DBNull.Value ? DateTime.MinValue : (DateTime)row["BEORGUNIT_VALIDFROM"];
                }

                if (CostCenters.Tables[2].Columns.Contains("BEORGUNIT_VALIDTO"))
                {
                    user.BeorgunitValidTo = row["BEORGUNIT_VALIDTO"] == DBNull.Value ? DateTime.MaxValue : (DateTime)row["BEORGUNIT_VALIDTO"];
                }

                // When the table has no ID_0010_PERSON column, the person is built with an
                // all-zero Guid.
                if (user.Person == null)
                {
                    user.Person = new PersonVO(row.Table.Columns.Contains("ID_0010_PERSON") ? (Guid)row["ID_0010_PERSON"] : new Guid());
                }

                if (user.Person.Type == null)
                {
                    user.Person.Type = new PersonTypeVO(); ;
                }
                // KEY_0023 is read through ToString, so a database null gives an empty key rather
                // than null.
                user.Person.Type.TypeKey = row["KEY_0023"].ToString();

                list.Add(user);
            }

            return list;
        }


    }
}
