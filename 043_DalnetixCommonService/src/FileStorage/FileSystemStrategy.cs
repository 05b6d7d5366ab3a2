/*
 * Stores files directly on disk under the repository root, naming them as BinaryDataStrategy does,
 * with a ".thumbnail" file next to each. There is no database record, so Get and Remove find a
 * file only when given the same id, name and info that Save used. Save needs ThumbnailProvider to
 * be injected, because unlike the repository info it has no locator fallback. Rename and Search
 * are not supported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Core.ServiceLocator;
using Spring.Util;

namespace Dalnetix.Common.Service.FileStorage
{
    public class FileSystemStrategy : IStorageStrategy
    {
        private IFileRepositoryInfo _fileRepository;
        #region Spring service injection

        public IFileRepositoryInfo FileRepositoryInfo
        {
            get
            {
                if (_fileRepository == null)
                {
                    _fileRepository = Locator.Get<IFileRepositoryInfo>("FileRepositoryInfo");
                }

                return _fileRepository;
            }

            set { _fileRepository = value; }
        }

        public IThumbnailProvider ThumbnailProvider { get; set; }

        #endregion

        #region BinaryStorageService methods

        /// <summary>
        /// Both deletes are guarded, so a file or thumbnail that is already gone is skipped.
        /// </summary>
        public void Remove(Guid guid, string p, FileInfoDto info)
        {
            var path = this.GetFilePath(guid.ToString(), p, info);
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            path = path + ".thumbnail";
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Unlike BinaryDataStrategy, a null name is allowed and yields "_" plus the guid, for
        /// example root\_G.
        /// </summary>
        protected virtual string GetFilePath(string guid, string p, FileInfoDto info)
        {
            // keep the file name from reaching other folders
            if (p != null)
            {
                p = BinaryDataStrategy.ToSafeFileName(p);
            }

            // without info
            if (info == null)
            {
                return Path.Combine(this.FileRepositoryInfo.RepositoryRootPath, p + "_" + guid);
            }
            else
            {
                if (info.RelatedId != null)
                {
                    var dir = Path.Combine(this.FileRepositoryInfo.RepositoryRootPath,
                        info.RelatedId.Value.ToString());
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }

                    // As in BinaryDataStrategy, the guid is kept in the name inside the
                    // per-entity folder, so equal names do not clash.
                    return Path.Combine(this.FileRepositoryInfo.RepositoryRootPath,
                        info.RelatedId.Value.ToString(), p +"_" + guid);
                }
                else
                {
                    return Path.Combine(this.FileRepositoryInfo.RepositoryRootPath, p + "_" + guid);
                }
            }
        }

        /// <summary>
        /// A thumbnail request for a non-image MIME type returns null; otherwise the file or its
        /// thumbnail is read in full. mime must not be null when info.Thumbnail is set.
        /// </summary>
        public byte[] Get(string id, string fname, string mime, FileInfoDto info)
        {
            var path = this.GetFilePath(id, fname, info);

            if (info.Thumbnail)
            {
                if (mime.ToLowerInvariant().Contains("image"))
                {
                    path = path + ".thumbnail";
                }
                else
                {
                    return null;
                }
            }

            return File.ReadAllBytes(path);
        }

        /// <summary>
        /// An empty id gets a new Guid, which is also stored in cinfo; otherwise id must parse as a
        /// Guid. A thumbnail of size 200 is written for every file, whatever the MIME type or the
        /// cinfo.Thumbnail flag.
        /// </summary>
        public void Save(string id, string fname, byte[] data, string mime, FileInfoDto cinfo)
        {
            if (string.IsNullOrEmpty(id))
            {
                cinfo.Id = Guid.NewGuid();
                id = cinfo.Id.ToString();
            }
            else
            {
                cinfo.Id = new Guid(id);
            }


            cinfo.Filename = BinaryDataStrategy.ToSafeFileName(fname);
            // The raw fname is passed here; GetFilePath sanitizes it the same way as
            // cinfo.Filename.
            var path = this.GetFilePath(id, fname, cinfo);
            File.WriteAllBytes(path, data);

            var thmb = this.ThumbnailProvider.GenerateThumbnail(data, path, 200);
            File.WriteAllBytes(path + ".thumbnail", thmb);
        }

        public void Rename(Guid id, string newName)
        {
            throw new NotImplementedException();
        }

        public virtual IList<FileDto> Search(FileSearchDto pFileSearchObject)
        {
            AssertUtils.ArgumentNotNull(pFileSearchObject, "pFileSearchObject");
            throw new NotImplementedException();
        }

        #endregion
    }
}
