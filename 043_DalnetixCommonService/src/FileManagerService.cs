/*
 * Keeps file metadata records through a DAO and the file bytes through a pluggable storage
 * strategy, with both keyed by the record's Guid. Store fills in the name, extension, size and
 * checksum, saves the record, then hands the bytes to the strategy. Get, DeleteFile, GetMimeType
 * and GetChecksum first look the record up and return null or do nothing when it is absent. Every
 * storage call gets a FileInfoDto whose RootFolder is set to the repository root. MIME types come
 * from an injected extension map, with a default used when there is no match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Core;

namespace Dalnetix.Common.Service
{
    /// <summary>
    /// File Master service.
    /// </summary>
    public class FileManagerService : IFileManagerService
    {
        private IFileRepositoryInfo _fileRepository;
        /// <summary>
        /// Repository info.
        /// </summary>
        public IFileRepositoryInfo FileRepositoryInfo { 
            get {
                // Resolved from the service locator on first read and cached after that; assigning
                // the property beforehand replaces the located instance.
                return _fileRepository ??= ServiceLocator.Locator.Get<IFileRepositoryInfo>("FileRepositoryInfo");
            }
            set { _fileRepository = value; }
        }

        /// <summary>
        /// Mime type mapping by file extension.
        /// </summary>
        public IDictionary<string, string> MimeTypeMapping { get; set; }

        public string DefaultMimeType { get; set; }

        /// <summary>
        /// Falls back to DefaultMimeType when no map is injected or the key is absent, so the
        /// result can be null if no default is configured.
        /// </summary>
        public string GetMimeType(string extension)
        {
            if (MimeTypeMapping == null || !MimeTypeMapping.ContainsKey(extension))
                return DefaultMimeType;
            return MimeTypeMapping[extension];
        }

        #region IFileManagerService Members

        /// <summary>
        /// Server File Repository.
        /// </summary>
        public IServerFileDao ServerFileDao { get; set; }

        /// <summary>
        /// Checksum provider.
        /// </summary>
        public IChecksumProvider ChecksumProvider { get; set; }

        /// <summary>
        /// Storage strategy.
        /// </summary>
        public IStorageStrategy StorageStrategy { get; set; }

        public void DeleteFile(Guid p, FileInfoDto info)
        {
            // An unknown id does nothing; otherwise the record is deleted first, then the stored
            // bytes are removed using its Id and Filename.
            var data = ServerFileDao.Find(p);
            if (data != null)
            {
                ServerFileDao.Delete(data);
                if (info == null)
                {
                    info = new FileInfoDto();
                }

                // When the caller passes an info object, its RootFolder is overwritten here.
                info.RootFolder = FileRepositoryInfo.RepositoryRootPath;
                StorageStrategy.Remove(data.Id, data.Filename, info);
            }
        }

        public FileDto Store(Guid? id, string pname, byte[] data, FileInfoDto info)
        {

            ServerFile fd = new ServerFile();
            // With an id, the existing record is reused and must exist, or the assert throws;
            // without one, a new record is created.
            if (id != null)
            {
                fd = ServerFileDao.Find(id.Value);
                Spring.Util.AssertUtils.ArgumentNotNull(fd, "Att not found.");                
            }

            fd.Filename = pname;
            fd.Extension = GetExt(pname);
            fd.Manifest = null;
            fd.Size = data.Length;
            // The checksum covers the whole byte array, and Manifest is cleared on every store,
            // including updates.
            fd.Checksum = ChecksumProvider.ComputeAndEncodeChecksum(data);            

            // The record is saved before the storage call, which uses fd.Id as its key.
            ServerFileDao.Save(fd);
            var imagemimetype = ImGetMimeType(fd.Extension);

            FileInfoDto? innerInfo = null;
            if (innerInfo == null)
            {
                innerInfo = new FileInfoDto();
            }


            innerInfo.RootFolder = FileRepositoryInfo.RepositoryRootPath;
            StorageStrategy.Save(fd.Id.ToString(), pname, data, imagemimetype, innerInfo);

            return null;
        }

        public void Rename(Guid id, string newName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get mime type using the injected mapping.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private string ImGetMimeType(string p)
        {
            string mimetype = DefaultMimeType;
            // TryGetValue leaves mimetype null on a miss, so the default is assigned again. Keys
            // come from Path.GetExtension with the leading dot: "scan.PNG" is looked up as ".PNG",
            // and a name without an extension as the empty string.
            if (MimeTypeMapping == null || !MimeTypeMapping.TryGetValue(p, out mimetype))
                mimetype = DefaultMimeType;
            return mimetype;

        }

        /// <summary>
        /// File extension.
        /// </summary>
        /// <param name="pname"></param>
        /// <returns></returns>
        private string GetExt(string pname)
        {
            return Path.GetExtension(pname);

        }

        public FileDto Get(Guid pId, FileInfoDto info)
        {
            var fd = ServerFileDao.Find(pId);
            if (fd != null)
            {
                if (info == null)
                {
                    info = new FileInfoDto();
                }

                info.RootFolder = FileRepositoryInfo.RepositoryRootPath;

                // The strategy is addressed by the Guid string plus the stored filename; the
                // returned DTO carries only the data.
                var data = StorageStrategy.Get(pId.ToString(), fd.Filename, ImGetMimeType(fd.Extension), info);
                return new FileDto()
                {
                    Data = data,
                };
            }
            return null;
        }

        public byte[] GetContent(Guid pId, FileInfoDto info)
        {
            throw new NotSupportedException();
        }

        public string GetMimeType(Guid pId)
        {
            var fd = ServerFileDao.Find(pId);
            if (fd != null)
            {
                return ImGetMimeType(fd.Extension);
            }
            else
            {
                return null;
            }
        }

        public IList<FileDto> Search(FileSearchDto pFileSearchObject)
        {
            throw new NotSupportedException();
        }

        public string GetChecksum(Guid pId)
        {
            var fd = ServerFileDao.Find(pId);
            if (fd != null)
            {
                return fd.Checksum;
            }
            else
            {
                return null;
            }

        }

        #endregion
    }
}
