/*
 * Reads and writes the binary CLM content of presentations and presentation versions, and looks up
 * CLM data definitions and presentations through the current NHibernate session. The three getters
 * open a raw SqlClient command on the session's connection and enlist it in the session's
 * transaction. They then stream the one BLOB column into a memory stream in 1024-byte chunks. The
 * three setters run native SQL updates through the session and wrap every failure, including their
 * own row-count checks, in a generic exception. The criteria finders filter on the active flag,
 * while GetFolders projects distinct folder names asynchronously.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate.Criterion;
using NHibernate;
using System.Data.Common;
using NHibernate.Type;

namespace Dalnetix.Common.Dao.Hibernate
{
    public class CLMDataDefinitionDao : HibernateDao<CLMDataDefinition>, ICLMDataDefinitionDao
    {
         /// <summary>
         /// Bound by SetClmContent; it replaces only the presentation's data column and leaves its
         /// change date untouched.
         /// </summary>
         private static readonly string UploadQuery =
            "UPDATE T0350_CLMPRESENTATION SET DATA_0350 = :data WHERE ID_0350 = :id";

         /// <summary>
         /// Reads through the view rather than the table and returns an empty array when no row
         /// matches or the column is NULL; if several rows matched, their bytes would be
         /// concatenated into the same stream.
         /// </summary>
         public virtual byte[] GetClmContent(Guid clmid)
         {
             int chunkSize = 1024;
             var buffer = new byte[chunkSize];

             var ms = new MemoryStream();
             try
             {
                 // The session's connection must be a SqlConnection; otherwise the as-cast yields
                 // null and CreateCommand throws a NullReferenceException.
                 using (var command = (DoGetSession(true).Connection as Microsoft.Data.SqlClient.SqlConnection).CreateCommand())
                 {
                     command.CommandTimeout = 300;
                     command.CommandText = "select q.DATA_0350 as DATA from vw_T0350_CLMPRESENTATION q (nolock) where q.ID_0350 = @id";
                     command.Parameters.AddWithValue("id", clmid);
                     // Enlisting makes the raw command run inside the session's open transaction,
                     // which SqlClient requires when the connection has a pending local
                     // transaction.
                     DoGetSession(true).Transaction.Enlist(command);
                     // SequentialAccess streams the column instead of buffering the whole row, so
                     // GetBytes must be called with increasing offsets only, as the loop does.
                     using (var reader = command.ExecuteReader(System.Data.CommandBehavior.SequentialAccess))
                     {
                         while (reader.Read())
                             if (!reader.IsDBNull(0))
                             {
                                 BinaryWriter bw = new BinaryWriter(ms);
                                 long offset = 0;
                                 // GetBytes returns how many bytes it copied. For example, a
                                 // 2500-byte BLOB gives full reads at offsets 0 and 1024, then 452
                                 // bytes at offset 2048, which the final partial write stores. A
                                 // 2048-byte BLOB ends with a read of 0, so the final write adds
                                 // nothing.
                                 long bytesRead = reader.GetBytes(0, offset, buffer, 0, chunkSize);
                                 while (bytesRead == chunkSize)
                                 {
                                     bw.Write(buffer);
                                     bw.Flush();
                                     offset += chunkSize;
                                     bytesRead = reader.GetBytes(0, offset, buffer, 0, chunkSize);
                                 }

                                 // Only the first bytesRead bytes of the buffer are valid here;
                                 // the rest still holds data from the previous chunk.
                                 bw.Write(buffer, 0, (int)bytesRead);
                                 bw.Flush();
                             }
                     }
                 }
 
                // ToArray copies the stream's contents, so the array stays valid after the stream
                // is closed in the finally block.
                return ms.ToArray();
             }
             finally
             {
                 ms?.Close();
             }
         }

        /// <summary>
        /// Same chunked read as GetClmContent, but it reads the version table directly and uses
        /// literal 1024 in place of a chunk-size variable.
        /// </summary>
        public virtual byte[] GetClmVersionContent(Guid versionId)
        {
            var buffer = new byte[1024];
            var ms = new MemoryStream();
            try
            {
                using (var command = (DoGetSession(true).Connection as Microsoft.Data.SqlClient.SqlConnection).CreateCommand())
                {
                    command.CommandTimeout = 300;
                    command.CommandText = "select v.DATA_0355 as DATA from T0355_CLMPRESENTATIONVERSION v (nolock) where v.ID_0355 = @id";
                    command.Parameters.AddWithValue("id", versionId);
                    DoGetSession(true).Transaction.Enlist(command);
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.SequentialAccess))
                    {
                        while (reader.Read())
                        {
                            if (!reader.IsDBNull(0))
                            {
                                var bw = new BinaryWriter(ms);
                                long offset = 0;
                                long bytesRead = reader.GetBytes(0, offset, buffer, 0, 1024);
                                while (bytesRead == 1024)
                                {
                                    bw.Write(buffer);
                                    bw.Flush();
                                    offset += 1024;
                                    bytesRead = reader.GetBytes(0, offset, buffer, 0, 1024);
                                }
                                bw.Write(buffer, 0, (int)bytesRead);
                                bw.Flush();
                            }
                        }
                        return ms.ToArray();
                    }
                }
            }
            finally
            {
                ms?.Close();
            }
        }

        /// <summary>
        /// The Spring interceptor runs the update in a transaction, so DoGetSession sees an active
        /// session and transaction.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction]
        public virtual void SetClmContent(Guid clmid, byte[] content)
        {
            try
            {
                var q = DoGetSession(true).CreateSQLQuery(UploadQuery);
                q.SetParameter("data", content, NHibernateUtil.BinaryBlob);
                q.SetParameter("id", clmid);
                // ExecuteUpdate returns the affected row count. Both checks below throw inside the
                // try, so the catch rewraps them and callers see "unexpected error" with the
                // specific message as the inner exception.
                var result = q.ExecuteUpdate();
                if (result == 0)
                    throw new Exception("Setting CLM: no rows updated");
                if (result != 1)
                    throw new Exception("Setting CLM: more than one row updated");
            }
            catch (Exception ex)
            {
                throw new Exception("Setting CLM: unexpected error", ex);
            }
        }

        /// <summary>
        /// Two statements in one batch, with :id used twice. The first writes the version's data
        /// and change date, and the second touches the change date of the parent presentation found
        /// through the version row.
        /// </summary>
        private static readonly string UploadVersionQuery =
            @"UPDATE T0355_CLMPRESENTATIONVERSION SET DATA_0355 = :data, CHANGEDATE_0355 = GETDATE() WHERE ID_0355 = :id;
              UPDATE T0350_CLMPRESENTATION SET CHANGEDATE_0350 = GETDATE()
               WHERE ID_0350 = (SELECT ID_0350_CLMPRESENTATION FROM T0355_CLMPRESENTATIONVERSION WHERE ID_0355 = :id);";

        /// <summary>
        /// Writes only the stamped column and changes no dates, unlike UploadVersionQuery.
        /// </summary>
        private static readonly string UploadVersionStampedQuery =
            "UPDATE T0355_CLMPRESENTATIONVERSION SET DATA_STAMPED_0355 = :data WHERE ID_0355 = :id";

        [Spring.Transaction.Interceptor.Transaction]
        public virtual void SetClmVersionContent(Guid versionId, byte[] content)
        {
            try
            {
                var q = DoGetSession(true).CreateSQLQuery(UploadVersionQuery);
                q.SetParameter("data", content, NHibernateUtil.BinaryBlob);
                q.SetParameter("id", versionId);
                var result = q.ExecuteUpdate();
                // Only zero affected rows is rejected here; there is no upper-bound check as in
                // SetClmContent.
                if (result == 0)
                    throw new Exception("Setting CLM version: no rows updated");
            }
            catch (Exception ex)
            {
                throw new Exception("Setting CLM version: unexpected error", ex);
            }
        }

        /// <summary>
        /// Updates the watermarked (stamped) CLM version content.
        /// </summary>
        /// <param name="versionId">The unique identifier of the persisted CLM version.</param>
        /// <param name="content">The watermarked CLM package.</param>
        [Spring.Transaction.Interceptor.Transaction]
        public virtual void SetClmVersionStampedContent(Guid versionId, byte[] content)
        {
            try
            {
                var q = DoGetSession(true).CreateSQLQuery(UploadVersionStampedQuery);
                q.SetParameter("data", content, NHibernateUtil.BinaryBlob);
                q.SetParameter("id", versionId);
                var result = q.ExecuteUpdate();
                if (result == 0)
                    throw new Exception("Setting CLM stamped version: no rows updated");
            }
            catch (Exception ex)
            {
                throw new Exception("Setting CLM stamped version: unexpected error", ex);
            }
        }

        /// <summary>
        /// Gets the watermarked (stamped) CLM version content.
        /// </summary>
        /// <param name="versionId">The unique identifier of the persisted CLM version.</param>
        /// <returns>The stamped CLM version content, or an empty array when it was not prepared yet.</returns>
        public virtual byte[] GetClmVersionStampedContent(Guid versionId)
        {
            var buffer = new byte[1024];
            var ms = new MemoryStream();
            try
            {
                using (var command = (DoGetSession(true).Connection as Microsoft.Data.SqlClient.SqlConnection).CreateCommand())
                {
                    command.CommandTimeout = 300;
                    // Reads the stamped column, so an unstamped version, with a NULL column, and
                    // an unknown id both yield an empty array.
                    command.CommandText = "select v.DATA_STAMPED_0355 as DATA from T0355_CLMPRESENTATIONVERSION v (nolock) where v.ID_0355 = @id";
                    command.Parameters.AddWithValue("id", versionId);
                    DoGetSession(true).Transaction.Enlist(command);
                    using (var reader = command.ExecuteReader(System.Data.CommandBehavior.SequentialAccess))
                    {
                        while (reader.Read())
                        {
                            if (!reader.IsDBNull(0))
                            {
                                var bw = new BinaryWriter(ms);
                                long offset = 0;
                                long bytesRead = reader.GetBytes(0, offset, buffer, 0, 1024);
                                while (bytesRead == 1024)
                                {
                                    bw.Write(buffer);
                                    bw.Flush();
                                    offset += 1024;
                                    bytesRead = reader.GetBytes(0, offset, buffer, 0, 1024);
                                }
                                bw.Write(buffer, 0, (int)bytesRead);
                                bw.Flush();
                            }
                        }
                        return ms.ToArray();
                    }
                }
            }
            finally
            {
                ms?.Close();
            }
        }

        /// <summary>
        /// Gets the DATALENGTH in bytes of the watermarked (stamped) CLM package without
        /// pulling the BLOB into memory.
        /// </summary>
        /// <param name="versionId">The unique identifier of the persisted CLM version.</param>
        /// <returns>The byte length (0 when the stamped package was not prepared yet).</returns>
        public virtual long GetClmVersionStampedLength(Guid versionId)
        {
            // DATALENGTH of a NULL column is NULL, and UniqueResult returns null when no row
            // matches, so both cases map to 0. UniqueResult throws if more than one row matches.
            var result = DoGetSession(true)
                .CreateSQLQuery("select cast(DATALENGTH(DATA_STAMPED_0355) as bigint) from T0355_CLMPRESENTATIONVERSION (nolock) where ID_0355 = :id")
                .SetGuid("id", versionId)
                .UniqueResult();
            return result == null ? 0 : Convert.ToInt64(result);
        }

        /// <summary>
        /// Each string key that is null or empty is skipped and so matches any value. The
        /// presentation and version are always constrained. UniqueResult throws when more than one
        /// active definition matches.
        /// </summary>
        public CLMDataDefinition Find(string grpkey, string frmkey, string acttype, String qstkey, String datakey, Guid presid, int version)
        {
            ICriteria crit = DoGetSession(true).CreateCriteria<CLMDataDefinition>();
                            
            crit.Add(Restrictions.Eq("Flag", ObjectState.Active));

            if (!string.IsNullOrEmpty(grpkey))
            {
                crit.Add(Restrictions.Where<CLMDataDefinition>(x => x.GroupKey == grpkey));
            }

            if (!string.IsNullOrEmpty(frmkey))
            {
                crit.Add(Restrictions.Where<CLMDataDefinition>(x => x.FrameKey == frmkey));
            }

            if (!string.IsNullOrEmpty(qstkey))
            {
                crit.Add(Restrictions.Where<CLMDataDefinition>(x => x.QuestionKey == qstkey));
            }

            if (!string.IsNullOrEmpty(acttype))
            {
                crit.Add(Restrictions.Where<CLMDataDefinition>(x => x.ActionType == acttype));
            }

            if (!string.IsNullOrEmpty(datakey))
            {
                crit.Add(Restrictions.Where<CLMDataDefinition>(x => x.DataKey == datakey));
            }

            // Applied even when presid is Guid.Empty, which then matches only definitions whose
            // presentation id equals Guid.Empty.
            crit.Add(Restrictions.Where<CLMDataDefinition>(x => x.Presentation.Id == presid));
            crit.Add(Restrictions.Where<CLMDataDefinition>(x => x.Version == version));
            return crit.UniqueResult<CLMDataDefinition>();
                
        }

        public IList<CLMDataDefinition> FindTopicsForPresentation(Guid presid)
        {
            ICriteria crit = DoGetSession(true).CreateCriteria<CLMDataDefinition>();
            crit.Add(Restrictions.Where<CLMDataDefinition>(x => x.Presentation.Id == presid));
            // MatchMode.Anywhere yields the pattern '%_TOPIC_%'. In SQL LIKE, '_' matches any
            // single character, so a key such as 'xTOPICy' matches too.
            crit.Add(Restrictions.On<CLMDataDefinition>(x => x.FrameKey).IsLike("_TOPIC_", MatchMode.Anywhere));
            
            crit.Add(Restrictions.Eq("Flag", ObjectState.Active));
            return crit.List<CLMDataDefinition>();
        }

        public CLMPresentation FindPresentationByQnrid(Guid qnrid)
        {
            ICriteria crit = DoGetSession(true).CreateCriteria<CLMPresentation>();
            crit.Add(Restrictions.Eq("Flag", ObjectState.Active));
            crit.Add(Restrictions.Where<CLMPresentation>(x => x.Questionaire.Id == qnrid));
            // The row limit is applied in SQL with no ordering, so when several active
            // presentations share the questionnaire, which one is returned is not fixed; null is
            // returned when none match.
            crit.SetMaxResults(1);
            return crit.List<CLMPresentation>().FirstOrDefault();
        }

        /// <summary>
        /// Distinct non-null folder names across presentations, ordered ordinally.
        /// </summary>
        public async Task<List<string>> GetFolders(CancellationToken ct)
        {
            // Distinctness is computed by the database. The projection returns strings, not
            // entities.
            var crit = DoGetSession(true).CreateCriteria<CLMPresentation>()
                .Add(Restrictions.IsNotNull("FolderName"))
                .SetProjection(Projections.Distinct(Projections.Property<CLMPresentation>(x => x.FolderName)));
            var list = await crit.ListAsync<string>(ct).ConfigureAwait(false);
            // Sorting in memory with ordinal comparison makes the order independent of database
            // collation; for example "Zeta" comes before "alpha" because uppercase code points are
            // lower.
            return list.OrderBy(f => f, StringComparer.Ordinal).ToList();
        }
    }
}
