/*
 * Maps note records between the database and NoteVO objects, built on BaseDOgeneric and using its
 * PopulateVO, TableFullName and PrepareDeleteParameters. PopulateColumn converts one column value
 * at a time: it builds the owner, the note type and up to three referenced objects, each of whose
 * id and type number arrive in separate columns and are merged. PrepareSaveParameters produces the
 * fifteen fixed save parameters, with the note id first as input-output. Save and SaveAsync append
 * the change user and change-log flag, run the save procedure and read the stored id back from
 * that first parameter. The delete methods and two lookups by referenced objects make up the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;

using System.Threading.Tasks;

using welvolor.dalnetix.Data.Sql;

using TelsaVio.Core.Values;

using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{
    /// <summary>
    /// The generic arguments tie this data object to NoteVO, so inherited members such as
    /// PopulateVO produce NoteVO instances.
    /// </summary>
    public class NoteDO : BaseDOgeneric<NoteDO, NoteVO>
    {
        protected override string TableName
        {
            get { return "NOTE"; }
        }

        /// <summary>
        /// Table number for notes; findForReferencedObject's procedure names use the matching
        /// "T0070_NOTE" form directly.
        /// </summary>
        protected override int TableNo
        {
            get { return 70; }
        }
        
        public override void PopulateColumn(NoteVO vo, string columnName, object value)
        {
            switch(columnName)
            {
                case "ID_0070":
                    vo.Id = (Guid)value;
                    break;
                // Updates an existing owner's Id instead of replacing the owner, so a UserName
                // already set by NAME_0090 survives whichever of the two columns comes first.
                case "ID_0001_OWNER":
                    if (vo.Owner != null)
                    {
                        vo.Owner.Id = (Guid)value;
                    }
                    else
                    {
                        vo.Owner = new UserVO((Guid)value);
                    }
                    break;
                case "NAME_0090":
                    if (vo.Owner == null)
                    {
                        // Creates a bare UserVO if the owner has not been seen yet; a later
                        // ID_0001_OWNER column then sets its Id on this same object.
                        vo.Owner = new UserVO();
                    }
                    ((UserVO)vo.Owner).UserName = value.ToString();
                    break;
                case "ID_0023_NOTETYPE":
                    vo.Type = new NoteTypeVO((Guid)value);
                    break;
                // An UnknownVO holds the referenced id until the type column supplies the concrete
                // kind.
                case "ID_0001_REFBE":
                    if (vo.ReferencedObject == null)
                    {
                        vo.ReferencedObject = new UnknownVO();
                    }
                    vo.ReferencedObject.Id = (Guid)value;
                    break;
                case "ID_0002_REFBE":
                    // getValueObject receives the type number and the id seen so far, or
                    // Guid.Empty if none, and its result replaces the placeholder. If the type
                    // column comes first, the object is built with Guid.Empty and the later id
                    // column sets the Id on it, because the object is no longer null.
                    vo.ReferencedObject = getValueObject((int)value, vo.ReferencedObject?.Id ?? Guid.Empty);
                    break;
                case "ID_0001_RELBE1":
                    if (vo.ReferencedRelatedObject1 == null)
                    {
                        vo.ReferencedRelatedObject1 = new UnknownVO();
                    }
                    vo.ReferencedRelatedObject1.Id = (Guid)value;
                    break;
                case "ID_0002_RELBE1":
                    vo.ReferencedRelatedObject1 = getValueObject((int)value, vo.ReferencedRelatedObject1?.Id ?? Guid.Empty);
                    break;
                case "ID_0001_RELBE2":
                    if (vo.ReferencedRelatedObject2 == null)
                    {
                        vo.ReferencedRelatedObject2 = new UnknownVO();
                    }
                    vo.ReferencedRelatedObject2.Id = (Guid)value;
                    break;
                case "ID_0002_RELBE2":
                    vo.ReferencedRelatedObject2 = getValueObject((int)value, vo.ReferencedRelatedObject2?.Id ?? Guid.Empty);
                    break;
                case "CAPTION_0070":
                    vo.Caption = value.ToString();
                    break;
                case "TEXTPLAIN_0070":
                    vo.TextPlain = value.ToString();
                    break;
                case "TEXTRTF_0070":
                    vo.TextRTF = value.ToString();
                    break;
                case "EDITABLE_0070":
                    // Any non-zero value counts as editable, e.g. 2 gives true.
                    vo.Editable = (int)value == 0 ? false : true;
                    break;
                case "ATTACHMENT_COUNT":
                    vo.AttachmentCount = (int)value;
                    break;
                case "SENTDATE_0070":
                    // A DBNull sent date becomes DateTime.MinValue; other values are parsed from
                    // their string form.
                    vo.SentDate = value.Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(value.ToString());
                    break;
                case "SENTTO_0070":
                    vo.SentTo = value.ToString();
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(NoteVO vo)
        {
            // Fixed count of save parameters filled below; Save and SaveAsync append theirs after
            // these.
            const int paramsCount = 15;

            List<SqlParameter> parameters = new List<SqlParameter>(paramsCount);
            // SetCount makes the list's Count 15 straight away so the slots can be written through
            // a span by index instead of with Add.
            CollectionsMarshal.SetCount(parameters, paramsCount);
            
            Span<SqlParameter> allParameters = CollectionsMarshal.AsSpan(parameters);

            // Index 0 must stay the input-output id; Save and SaveAsync read the stored id from
            // parameters[0] after execution.
            allParameters[0] = createSqlParameter("@ID_0070", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, vo.Id);
            allParameters[1] = createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, vo.Owner.Id);
            allParameters[2] = createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(vo.ReferencedObject));
            // Each referenced object is sent as an id plus a type number from getBeTypeId,
            // matching the paired columns PopulateColumn reads back.
            allParameters[3] = createSqlParameter("@ID_0002_REFBE", SqlDbType.Int, getBeTypeId(vo.ReferencedObject));
            allParameters[4] = createSqlParameter("@ID_0001_RELBE1", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(vo.ReferencedRelatedObject1));
            allParameters[5] = createSqlParameter("@ID_0002_RELBE1", SqlDbType.Int, getBeTypeId(vo.ReferencedRelatedObject1));
            allParameters[6] = createSqlParameter("@ID_0001_RELBE2", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(vo.ReferencedRelatedObject2));
            allParameters[7] = createSqlParameter("@ID_0002_RELBE2", SqlDbType.Int, getBeTypeId(vo.ReferencedRelatedObject2));
            allParameters[8] = createSqlParameter("@ID_0023_NOTETYPE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(vo.Type));
            // Empty caption and texts are sent as NULL; SentTo is passed as it stands.
            allParameters[9] = createSqlParameter("@CAPTION_0070", SqlDbType.NVarChar, 500, (vo.Caption.Equals("") ? null : vo.Caption));
            allParameters[10] = createSqlParameter("@EDITABLE_0070", SqlDbType.Int, (vo.Editable ? 1 : 0));
            allParameters[11] = createSqlParameter("@TEXTPLAIN_0070", SqlDbType.NText, (vo.TextPlain.Equals("") ? null : vo.TextPlain));
            allParameters[12] = createSqlParameter("@TEXTRTF_0070", SqlDbType.NText, (vo.TextRTF.Equals("") ? null : vo.TextRTF));
            allParameters[13] = createSqlParameter("@SENTDATE_0070", SqlDbType.DateTime, BaseDO.getParameterValue(vo.SentDate));
            allParameters[14] = createSqlParameter("@SENTTO_0070", SqlDbType.NVarChar, 250, vo.SentTo);

            return parameters;
        }
        
        public void Save(NoteVO vo, UserVO changeUser, bool changeLog)
        {
            var parameters = PrepareSaveParameters(vo);
            // Appended after the fifteen save parameters; an empty login name is sent as NULL.
            parameters.Add(createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (changeUser.LoginName.Equals("") ? null : changeUser.LoginName)));
            parameters.Add(createSqlParameter("@CHANGELOG", SqlDbType.Bit, changeLog));

            SqlHelper.ExecuteNonQuery($"proc_{TableFullName}_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // The id the procedure wrote into the input-output parameter is handed, with the
            // change user, to updateAfterSave.
            updateAfterSave(vo, (Guid)parameters[0].Value, changeUser);
        }

        public async ValueTask SaveAsync(NoteVO vo, UserVO changeUser, bool changeLog)
        {
            var parameters = PrepareSaveParameters(vo);
            parameters.Add(createSqlParameter("@CHANGEUSER_0001", SqlDbType.NVarChar, 50, (changeUser.LoginName.Equals("") ? null : changeUser.LoginName)));
            parameters.Add(createSqlParameter("@CHANGELOG", SqlDbType.Bit, changeLog));

            // ConfigureAwait(false) means updateAfterSave may run without returning to the
            // caller's synchronization context.
            await SqlHelper.ExecuteNonQueryAsync($"proc_{TableFullName}_save", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT).ConfigureAwait(false);
            updateAfterSave(vo, (Guid)parameters[0].Value, changeUser);
        }

        public void Delete(Guid id, string changeUser, bool changeLog)
        {
            // The delete parameters come from PrepareDeleteParameters, with the change-log flag
            // appended after them.
            var parameters = PrepareDeleteParameters(id, changeUser);
            parameters.Add(createSqlParameter("@CHANGELOG", SqlDbType.Bit, changeLog));

            SqlHelper.ExecuteNonQuery($"proc_{TableFullName}_delete", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
        }

        public async ValueTask DeleteAsync(Guid id, string changeUser, bool changeLog)
        {
            var parameters = PrepareDeleteParameters(id, changeUser);
            parameters.Add(createSqlParameter("@CHANGELOG", SqlDbType.Bit, changeLog));

            await SqlHelper.ExecuteNonQueryAsync($"proc_{TableFullName}_delete", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns a list of NoteVO instances that are referenced to a specific IValueObject instance.
        /// </summary>
        /// <param name="pReferencedObject"></param>
        public List<NoteVO> findForReferencedObject(IValueObject pReferencedObject)
        {
            // Matches on the referenced object's Id only; the type number is not sent. Each row is
            // turned into a NoteVO through the inherited PopulateVO with its flag set to true.
            List<NoteVO> result = new List<NoteVO>();

            SqlParameter[] p = new SqlParameter[] {
            createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, pReferencedObject.Id) };

            DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0070_NOTE_find_by_ReferencedBE", p, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                NoteVO vo = this.PopulateVO(row, true);
                result.Add(vo);
            }

            return result;
        }

        /// <summary>
        /// Returns a list of NoteVO instances if the values of pNote are matching.
        /// </summary>
        /// <param name="pNote"></param>
        public IEnumerable<NoteVO> findForReObject(NoteVO pNote)
        {
            // Being an iterator, this method builds no parameters and runs no query until
            // enumeration starts, and it queries again on every new enumeration.
            SqlParameter[] p = new SqlParameter[] {
            createSqlParameter("@ID_0001_REFBE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pNote.ReferencedObject)),
            createSqlParameter("@ID_0001_RELBE1", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pNote.ReferencedRelatedObject1)),
            createSqlParameter("@ID_0001_RELBE2", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pNote.ReferencedRelatedObject2)),
            createSqlParameter("@ID_0001_OWNER", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(pNote.Owner)) };

            DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0070_NOTE_find_for_ReBE", p, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            foreach (DataRow row in dataSet.Tables[0].Rows)
            {
                yield return this.PopulateVO(row, true);
            }
        }
    }
}
