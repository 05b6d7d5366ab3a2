/*
 * Reads, saves, deletes and lists document records through stored procedures, mapping rows onto
 * DocumentVO objects. populateVO is the single mapping step used by Find and List; for the section
 * column it runs a TypeDO lookup per row and turns the type's key into a SectionType value. Save
 * and Delete send an empty login name as null.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;

using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class DocumentDO : BaseDO
    {
        /// <summary>
        /// Created on first read of Instance; the setter can swap it, and setting it to null makes
        /// the next read create a new one.
        /// </summary>
        private static DocumentDO _instance;
        public DocumentDO() { }

        public static DocumentDO Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new DocumentDO();

                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        public void populateVO(DocumentVO vo, DataRow dr)
        {
            populateVO(vo, dr, false);
        }

        /// <summary>
        /// Skips DBNull cells and columns outside the switch, leaving those properties unchanged;
        /// IsLoaded ends equal to populateBaseVO.
        /// </summary>
        public void populateVO(DocumentVO vo, DataRow dr, bool populateBaseVO)
        {
            foreach (DataColumn dc in dr.Table.Columns)
            {
                if (dr[dc] != System.DBNull.Value)
                {
                    if (populateBaseVO)
                        populateBaseValueObject(vo, dc, dr);

                    switch (dc.ColumnName)
                    {
                        case "ID_0160":
                            vo.Id = (Guid)dr[dc];
                            break;
                        case "NAME_0160":
                            vo.Name = dr[dc].ToString();
                            break;
                        case "ID_9140_BINARYDATA":
                            // Going through ToString lets the column be a uniqueidentifier or a
                            // string; a string that is not a Guid throws FormatException.
                            vo.BinaryDataId = new Guid(dr[dc].ToString());
                            break;
                        case "FILENAME_9140":
                            vo.FileName = dr[dc].ToString();
                            break;
                        case "ID_0023_SECTION":
                            // The lookup sits outside the try, so its exceptions propagate; only
                            // failures in the parsing below fall back to Other.
                            TypeVO tvo = TypeDO.Instance.find(new Guid(dr[dc].ToString()), TypeVO.TypeGroup.SectionType);
                            try
                            {
                                // Enum.Parse matches names case-sensitively, so a TypeKey that is
                                // not an exact SectionType name, or a null tvo, ends in the catch
                                // and becomes Other.
                                vo.Section = (SectionType)Enum.Parse(typeof(SectionType), tvo.TypeKey);
                            }
                            catch
                            {
                                vo.Section = SectionType.Other;
                            }

                            break;
                    }
                }
            }
            vo.IsLoaded = populateBaseVO;
        }

        /// <summary>
        /// Checks Tables.Count before reading the first table. It returns false and leaves
        /// pDocument unchanged when nothing matches; otherwise it fills pDocument from the first
        /// row, with IsLoaded false.
        /// </summary>
        public bool Find(DocumentVO pDocument)
        {
            SqlParameter param_ID = SqlHelper.createSqlParameter("@ID_0160", SqlDbType.UniqueIdentifier, pDocument.Id);

            DataSet ds = SqlHelper.ExecuteDataset("proc_T0160_DOCUMENT_find", new SqlParameter[] { param_ID }, CommandType.StoredProcedure, COMMAND_TIMEOUT); ;

            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return false;

            populateVO(pDocument, ds.Tables[0].Rows[0]);
            return true;
        }

        /// <summary>
        /// Returns true whenever the procedure call does not throw; a null pChangeUser or LoginName
        /// throws before the call.
        /// </summary>
        public bool Delete(DocumentVO pVO, UserVO pChangeUser)
        {
            int p = 0;
            SqlParameter[] parameters = new SqlParameter[3];
            parameters[p++] = SqlHelper.createSqlParameter("@ID_0160", SqlDbType.UniqueIdentifier, pVO.Id);
            parameters[p++] = SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, pChangeUser.LoginName.Equals("") ? null : pChangeUser.LoginName);
            p = SqlHelper.ExecuteNonQuery("proc_T0160_DOCUMENT_delete", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT); ;
            return true;
        }

        /// <summary>
        /// The id is InputOutput but is not read back here, so this call does not update
        /// pDocument.Id.
        /// </summary>
        public bool Save(DocumentVO pDocument, UserVO changeUser)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0160", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, pDocument.Id));
            parameters.Add(SqlHelper.createSqlParameter("@NAME_0160", SqlDbType.NVarChar, 255, pDocument.Name));
            parameters.Add(SqlHelper.createSqlParameter("@ID_9140_BINARYDATA", SqlDbType.UniqueIdentifier, pDocument.BinaryDataId));
            parameters.Add(SqlHelper.createSqlParameter("@ID_0023_SECTION", SqlDbType.UniqueIdentifier, getParameterValue(pDocument.Section)));
            parameters.Add(SqlHelper.createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, changeUser.LoginName.Equals("") ? null : changeUser.LoginName));
            SqlHelper.ExecuteNonQuery("proc_T0160_DOCUMENT_save", parameters.ToArray(), CommandType.StoredProcedure, COMMAND_TIMEOUT); ;
            return true;
        }

        /// <summary>
        /// Returns null rather than an empty list when no rows come back; documents are filled
        /// without base fields.
        /// </summary>
        public List<DocumentVO> List()
        {
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0160_DOCUMENT_list", null, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return null;

            List<DocumentVO> documents = new List<DocumentVO>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DocumentVO document = new DocumentVO();
                populateVO(document, dr);
                documents.Add(document);
            }

            return documents;
        }
    }
}
