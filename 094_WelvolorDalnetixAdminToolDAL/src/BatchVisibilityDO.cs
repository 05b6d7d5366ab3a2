/*
 * Lists, saves and deletes batch visibility links, each of which pairs a master group with a slave
 * group, through stored procedures from the base class's GetCommand. Every method opens the
 * command's connection, runs its procedure and disposes the connection in finally. Any exception
 * is rethrown as a DataAccessException. Rows are mapped by populateVO, which loads both groups in
 * full through GroupDO, so reading the list also runs group lookups.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Data;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Administration;
using System.Data.Common;

namespace Welvolor.Dalnetix.AdminTool.DAL
{
    public class BatchVisibilityDO : DataAccessBase
    {
        private static BatchVisibilityDO _instance;
        /// <summary>
        /// The instance is created on first access and reused after that. No constructor is
        /// declared, so the default public one also lets other code create separate instances.
        /// </summary>
        public static BatchVisibilityDO Instance
        {
            get
            {
                if (_instance == null) _instance = new BatchVisibilityDO();
                return BatchVisibilityDO._instance;
            }
        }

        public List<BatchVisibilityVO> List()
        {
            // Returns an empty list, never null, when the procedure gives no rows.
            List<BatchVisibilityVO> list = new List<BatchVisibilityVO>();
            DbCommand dbCommand = null;
            try
            {
                dbCommand = GetCommand("proc_T4515_BATCHVISIBILITY_List");
                dbCommand.Connection.Open();
                DbDataReader dbDataReader = dbCommand.ExecuteReader();
                if (dbDataReader.HasRows)
                {
                    while (dbDataReader.Read())
                    {
                        BatchVisibilityVO vo = populateVO(dbDataReader);
                        list.Add(vo);
                    }
                }
                return list;
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
            finally
            {
                if (dbCommand != null && dbCommand.Connection != null)
                    dbCommand.Connection.Dispose();
            }
        }

        public bool Save(BatchVisibilityVO vo)
        {
            DbCommand dbCommand = null;
            try
            {
                dbCommand = this.GetCommand("proc_T4515_BATCHVISIBILITY_Save");
                // The connection is opened before the parameters are added; both must be done
                // before ExecuteNonQuery.
                dbCommand.Connection.Open();

                dbCommand.Parameters.Add(CreateDbParameter("ID_0515", vo.Id));
                // Mastergroup and Slavegroup are dereferenced directly, so both must be set. A
                // null group fails here and is rethrown as a DataAccessException.
                dbCommand.Parameters.Add(CreateDbParameter("ID_0092_MASTERGROUP", vo.Mastergroup.Id));
                dbCommand.Parameters.Add(CreateDbParameter("ID_0092_SLAVEGROUP", vo.Slavegroup.Id));

                dbCommand.ExecuteNonQuery();

                // Returns true on every path that returns. Failures throw instead, so the result
                // never reports false.
                return true;
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
            finally
            {
                if (dbCommand != null && dbCommand.Connection != null)
                    dbCommand.Connection.Dispose();
            }
        }

        public bool Delete(BatchVisibilityVO vo)
        {
            DbCommand dbCommand = null;
            try
            {
                dbCommand = GetCommand("proc_T4515_BATCHVISIBILITY_Delete");
                dbCommand.Connection.Open();

                dbCommand.Parameters.Add(CreateDbParameter("ID_0515", vo.Id));

                // Runs the delete through ExecuteReader and never reads the result. The reader
                // ends when the connection is disposed in finally.
                dbCommand.ExecuteReader();

                return true;
            }
            catch (Exception exception)
            {
                throw new DataAccessException(exception.Message, exception);
            }
            finally
            {
                if (dbCommand != null && dbCommand.Connection != null)
                    dbCommand.Connection.Dispose();
            }
        }

        /// <summary>
        /// Walks the result's schema table, whose first column holds each column name, and fills
        /// only the columns it knows. DBNull values and unknown columns leave the property at its
        /// default.
        /// </summary>
        private BatchVisibilityVO populateVO(DbDataReader reader)
        {
            BatchVisibilityVO visibility = new BatchVisibilityVO();
            DataTable schema = reader.GetSchemaTable();
            foreach (DataRow row in schema.Rows)
            {
                string colName = row[0].ToString();
                if (reader[colName] != DBNull.Value)
                {
                    switch (colName)
                    {
                        case "ID_0515":
                            {
                                // The key is rebuilt by parsing its text form into a Guid.
                                visibility.Id = new System.Guid(reader[colName].ToString());
                                break;
                            }
                        case "ID_0092_MASTERGROUP":
                            {
                                // Each non-null group id runs a separate GroupDO.FindById. Every
                                // row therefore costs up to two further lookups while this reader
                                // is still open.
                                visibility.Mastergroup = GroupDO.Instance.FindById((int)reader[colName]);
                                break;
                            }
                        case "ID_0092_SLAVEGROUP":
                            {
                                visibility.Slavegroup = GroupDO.Instance.FindById((int)reader[colName]);
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
            return visibility;
        }

        /// <summary>
        /// Builds a GroupVO holding whichever of the master or slave id differs from groupIdIgnore.
        /// For example, master 3 and slave 7 with groupIdIgnore 3 give Id 7. If both differ, the
        /// column that comes later in the schema wins; if both match, Id keeps its default.
        /// </summary>
        private GroupVO populateGroupVO(DbDataReader reader, int groupIdIgnore)
        {
            GroupVO group = new GroupVO();
            DataTable schema = reader.GetSchemaTable();
            foreach (DataRow row in schema.Rows)
            {
                string colName = row[0].ToString();
                if (reader[colName] != DBNull.Value)
                {
                    switch (colName)
                    {
                        case "ID_0092_MASTERGROUP":
                            {
                                // When the id equals the one to ignore, continue moves to the next
                                // schema column and skips the break.
                                if ((int)reader[colName] != groupIdIgnore)
                                    group.Id = (int)reader[colName];
                                else
                                    continue;
                                break;
                            }
                        case "ID_0092_SLAVEGROUP":
                            {
                                if ((int)reader[colName] != groupIdIgnore)
                                    group.Id = (int)reader[colName];
                                else
                                    continue;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
            return group;
        }
    }
}
