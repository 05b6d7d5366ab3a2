/*
 * Loads batch history rows from a stored procedure into a list of BatchHistoryVO objects through a
 * lazily created shared instance. ListForCountry runs the procedure without parameters and hands
 * each row to populateVO, which walks the reader's schema table and copies only the columns it
 * recognises that are not NULL. Failures are rethrown as DataAccessException, and the connection
 * is disposed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.DAL
{

    public class BatchHistoryDO : DataAccessBase
    {
        /// <summary>
        /// The field is protected and the class declares no constructor, so besides the object
        /// Instance returns, subclasses and other code can create their own.
        /// </summary>
        protected static BatchHistoryDO instance;
        /// <summary>
        /// Instance is a SingletonProperty.
        /// </summary>
        public static BatchHistoryDO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BatchHistoryDO();
                }
                return instance;
            }
        }

        /// <summary>
        /// Lists all VO for the country loaded from the database.
        /// </summary>
        public List<BatchHistoryVO> ListForCountry()
		{
			// Stays empty when the procedure returns no rows, so callers get an empty list, never
			// null.
			List<BatchHistoryVO> vos = new List<BatchHistoryVO>();
			DbCommand cmd = null;
			try
			{
				// GetCommand receives only the procedure name and no parameters are added, so
				// which rows come back depends entirely on the procedure.
				cmd = GetCommand("proc_T4513_BATCHHISTORY_ListForCountry");				
				cmd.Connection.Open();
				DbDataReader rdr = cmd.ExecuteReader();
				if (rdr.HasRows)
				{
					while(rdr.Read())
					{
						BatchHistoryVO vo = populateVO(rdr);
						vos.Add(vo);
					}
				}
				return vos;
			}catch(Exception e)
			{
				throw new DataAccessException(e.Message,e);
			}finally
			{
				if(cmd != null && cmd.Connection !=null)
                    cmd.Connection.Dispose(); 
			}
		}

        /// <summary>
        /// Creates BatchHistoryVO from DataBase
        /// </summary>
        public BatchHistoryVO populateVO(DbDataReader pReader)
        {
            //notify the VO that the values come from database
            BatchHistoryVO vo = new BatchHistoryVO();
            // Each column is looked up by the name in the first schema column, so the mapping does
            // not depend on column order; columns missing from the result leave their properties
            // untouched, and unknown ones fall to the default case.
            foreach (DataRow dr in pReader.GetSchemaTable().Rows)
            {
                string colname = dr[0].ToString();
                // NULL values are skipped before any cast, so the matching property keeps whatever
                // a new BatchHistoryVO starts with; for example, a NULL NOTE_0513 leaves Note
                // unset instead of throwing.
                if (pReader[colname] != DBNull.Value)
                {
                    switch (colname)
                    {
                        case "ID_0513":
                            vo.Id = (int?)pReader[colname];
                            break;
                        case "ID_0511_BATCHSTATUS":
                            // This cast unboxes to a plain int, so the column must come back as
                            // SQL int; a smallint or bigint status would throw
                            // InvalidCastException.
                            vo.StatusId = (int)pReader[colname];
                            break;
                        case "NAME_0513":
                            vo.Name = (string)pReader[colname];
                            break;
                        case "NOTE_0513":
                            vo.Note = (string)pReader[colname];
                            break;
                        case "ADDDATE_0513":
                            vo.AddDate = (DateTime)pReader[colname];
                            break;
                        case "ADDUSER_0513":
                            vo.AddUser = (string)pReader[colname];
                            break;
                        case "CHANGEDATE_0513":
                            vo.ChangeDate = (DateTime)pReader[colname];
                            break;
                        case "CHANGEUSER_0513":
                            vo.ChangeUser = (string)pReader[colname];
                            break;
                        case "VALIDFROM_0513":
                            vo.ValidFrom = (DateTime)pReader[colname];
                            break;
                        case "VALIDTO_0513":
                            vo.ValidTo = (DateTime)pReader[colname];
                            break;
                        case "SCHEDULEDATE_0513":
                            vo.ScheduleDate = (DateTime?)pReader[colname];
                            break;
                        case "APPLICATIONDATE_0513":
                            vo.ApplicationDate = (DateTime?)pReader[colname];
                            break;
                        case "PROPAGATIONDATE_0513":
                            vo.PropagationDate = (DateTime?)pReader[colname];
                            break;
                        case "SCRIPT_0513":
                            vo.Script = (string)pReader[colname];
                            break;
                        default:
                            break;
                    }
                }
            }
            return (vo);
        }
    }
}
