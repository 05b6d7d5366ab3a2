/*
 * Stores per-person attachments, where each PersonAttachment row points at a BinaryData row that
 * holds the bytes. Files can also sit in a folder named after the person under the repository
 * root. UpdateAttachment either replaces the first attachment of a given type or adds a new one.
 * FindAttachment returns the first match as a DTO, or null.
 */
using System;
using System.IO;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Domain;
using Serilog;

namespace Dalnetix.Common.Service
{
    public class FileService : IFileService
    {
        static readonly ILogger log = Log.ForContext<FileService>();

        public IFileRepositoryInfo FileRepositoryInfo { get; set; }

        public IPersonAttachmentDao PersonAttachmentDao { get; set; }

        public IBinaryDataDao BinaryDataDao { get; set; }

        public string GetLocalPath(string folder)
        {
            // Path.Combine drops the root if folder is itself rooted; the directory is created on
            // demand, so even a read-style call has this side effect.
            var path = Path.Combine(FileRepositoryInfo.RepositoryRootPath, folder);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// Marked for Spring's transaction interceptor, so the attachment and binary data saves
        /// share one transaction when the method is called through the proxy.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction()]
        public PersonAttachmentDto UpdateAttachment(Guid personId, string fileName, byte[] data, DramerexTypeDto type, bool unique = true)
        {

            var id = personId;


            // In unique mode, only the first existing attachment of this type is changed; any
            // others are left as they are.
            if (unique)
            {
                var atts = PersonAttachmentDao.Search(personId, type.Key);

                if (atts.Any())
                {

                    string folder = GetLocalPath(personId.ToString());
                    string path = Path.Combine(folder, atts[0].Name);
                    // Only a path that resolves inside the person's folder is deleted, so a stored
                    // name such as "..\x" is logged and skipped. A missing or locked file is also
                    // just logged.
                    if (IsInsideFolder(folder, path))
                    {
                        try
                        {
                            File.Delete(path);
                        }
                        catch
                        {
                            log.Warning("File not find {0}", path);

                        }
                    }
                    else
                    {
                        log.Warning("File not find {0}", path);
                    }


                    atts[0].Name = fileName;


                    PersonAttachmentDao.Save(atts[0]);

                    if (data != null)
                    {
                        var bd = new BinaryData();
                        // Reusing BinaryDataId makes this save replace the existing bytes rather
                        // than add a row; when data is null, the old bytes stay.
                        bd.Id = atts[0].BinaryDataId;
                        bd.FileName = fileName;
                        bd.CompressedData = data;
                        BinaryDataDao.Save(bd);
                    }

                    return AttachmentExt.CreateDto(atts[0]);

                }
            }


            if (data != null)
            {
                var bd = new BinaryData();
                bd.FileName = fileName;
                bd.CompressedData = data;
                // The new attachment points at the id of the newly saved binary row.
                id = BinaryDataDao.Save(bd).Id;
            }


            var att = new PersonAttachment();
            att.PersonId = personId;
            att.Name = fileName;
            att.Type = new DramerexType(type.Id);
            att.BinaryDataId = id;
            PersonAttachmentDao.Save(att);

            return AttachmentExt.CreateDto(att);
        }


        private static bool IsInsideFolder(string folder, string path)
        {
            // Both paths are normalized, and the root gets a trailing separator. For folder
            // /r/abc, the path /r/abcd/f is rejected, and /r/abc/../x becomes /r/x, which is also
            // rejected. The comparison is ordinal and case-sensitive.
            var root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }

        [Spring.Transaction.Interceptor.Transaction()]
        public PersonAttachmentDto? FindAttachment(Guid personId, DramerexTypeDto type)
        {
            var atts = PersonAttachmentDao.Search(personId, type.Key);

            if (atts.Any())
            {
                return AttachmentExt.CreateDto(atts.ElementAt(0));
            }

            return null;
        }

    }
}
