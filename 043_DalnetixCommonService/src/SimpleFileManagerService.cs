/*
 * Stores, reads, renames, deletes and searches files by delegating every storage operation to the
 * configured IStorageStrategy. Store and Get set the repository root on the FileInfoDto before
 * calling the strategy and derive the MIME type from the file extension through MimeTypeMapping,
 * falling back to DefaultMimeType. Get calls the strategy twice: first with InfoOnly set to fill
 * in metadata such as the filename, then again to fetch the data using the MIME type derived from
 * that filename.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Core.ServiceLocator;
using System.IO;

namespace Dalnetix.Common.Service
{
    public class SimpleFileManagerService : IFileManagerService
    {
        private IFileRepositoryInfo _fileRepository;

        public IDictionary<string, string> MimeTypeMapping { get; set; }

        public string DefaultMimeType { get; set; }
        public string GetMimeType(string extension)
        {
            // A null mapping or a missing key both return DefaultMimeType.
            if (!(MimeTypeMapping?.ContainsKey(extension) ?? false))
            {
                return DefaultMimeType;
            }
            return MimeTypeMapping[extension];
        }

        public IStorageStrategy StorageStrategy { get; set; }

        public IFileRepositoryInfo FileRepositoryInfo
        {
            get
            {
                // Resolved lazily from the service locator under the key "FileRepositoryInfo" and
                // cached. A value assigned through the setter is used instead.
                if (_fileRepository == null)
                {
                    // Try to get instance
                    _fileRepository = Locator.Get<IFileRepositoryInfo>("FileRepositoryInfo");
                }
                return _fileRepository;
            }
            set { _fileRepository = value; }
        }

        public void DeleteFile(Guid p, FileInfoDto info)
        {
            StorageStrategy.Remove(p, info.Filename, info);
        }

        public FileDto Store(Guid? id, string pname, byte[] data, FileInfoDto info)
        {
            string targetId = null;
            // A non-empty id first removes the existing file and then saves under the same id
            // string. Otherwise targetId stays null for the strategy's Save call.
            if (id.HasValue && id.Value != Guid.Empty)
            {
                StorageStrategy.Remove(id.Value, pname, info);
                targetId = id.Value.ToString();
            }

            var ext = GetExt(pname);
            var mimeType = ImGetMimeType(ext);
            if (info == null)
            {
                info = new FileInfoDto();
            }
            info.RootFolder = FileRepositoryInfo.RepositoryRootPath;

            StorageStrategy.Save(targetId, pname, data, mimeType, info);
            // info.Id is read after Save, so the strategy is expected to have set it; .Value
            // throws if it is still null.
            return new FileDto { Id = info.Id.Value, Filename = pname, Mimetype = mimeType, Extension = ext };
        }

        public void Rename(Guid id, string newName)
        {
            StorageStrategy.Rename(id, newName);
        }

        private string ImGetMimeType(string p)
        {
            string result = DefaultMimeType;
            // TryGetValue writes null into result on a miss, so the default is assigned again
            // afterwards.
            if (MimeTypeMapping != null && !MimeTypeMapping.TryGetValue(p, out result))
            {
                result = DefaultMimeType;
            }
            return result;
        }

        private string GetExt(string pname)
        {
            // Path.GetExtension keeps the dot ("report.pdf" gives ".pdf") and returns an empty
            // string when there is no extension, so mapping lookups use the dotted form.
            var fileExtension = Path.GetExtension(pname);
            return fileExtension;
        }

        public FileDto Get(Guid pId, FileInfoDto info)
        {
            if (info == null)
            {
                info = new FileInfoDto();
            }
            info.RootFolder = FileRepositoryInfo.RepositoryRootPath;
            // This first call only fills metadata into info, such as Filename. InfoOnly is reset
            // before the call that returns the data.
            info.InfoOnly = true;
            StorageStrategy.Get(pId.ToString(), null, null, info);
            info.InfoOnly = false;

            string mimeType = null;
            if (!string.IsNullOrEmpty(info.Filename))
            {
                var ext = GetExt(info.Filename);
                mimeType = ImGetMimeType(ext);
            }


            var data = StorageStrategy.Get(pId.ToString(), info.Filename, mimeType, info);

            FileDto result = new FileDto()
            {
                Id = pId,
                Filename = info.Filename,
                CreateDate = info.Created,
                ChangeDate = info.Updated
            };

            // If the filename only became known after the data call, the MIME type is derived from
            // it here.
            if (!string.IsNullOrEmpty(info.Filename) && string.IsNullOrEmpty(mimeType))
            {
                var ext = GetExt(info.Filename);
                mimeType = ImGetMimeType(ext);
            }

            result.Mimetype = mimeType;

            result.Data = data;
            return result;
        }

        public IList<FileDto> Search(FileSearchDto pFileSearchObject)
        {
            return StorageStrategy.Search(pFileSearchObject);
        }

        public string GetChecksum(Guid pId)
        {
            // Checksums are not provided; this method always throws.
            throw new NotSupportedException();
        }
    }
}
