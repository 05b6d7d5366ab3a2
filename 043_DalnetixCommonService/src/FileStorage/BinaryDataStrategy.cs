/*
 * Stores file contents as BinaryData records through the DAO, and keeps disk copies and image
 * thumbnails under the repository root. Save writes the record, copies the raw bytes to a path
 * from GetFilePath, and may add a thumbnail. Get reads the record back and decompresses bzip
 * content, or serves the thumbnail and creates it on demand. GetFilePath is the one place that
 * names files, as root[\RelatedId]\name_guid, so every method that touches disk must pass the same
 * name and info to reach the same file. The repository info and thumbnail provider come from
 * injection or, if unset, from the service locator on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Welvolor.Helper.Compression;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.ServiceLocator;
using Spring.Util;

namespace Dalnetix.Common.Service.FileStorage
{
    public class BinaryDataStrategy : IStorageStrategy
    {
        private IFileRepositoryInfo _fileRepository;

        #region IDao injection

        public IBinaryDataDao BinaryDataDao { get; set; }

        #endregion

        #region Service injection

        /// <summary>
        /// Returns the injected instance or, if none was set, resolves "FileRepositoryInfo" from
        /// the locator once and keeps it.
        /// </summary>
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

        private IThumbnailProvider _thumbnailProvider;

        /// <summary>
        /// Same lazy pattern as FileRepositoryInfo, resolving "ThumbnailProvider" on first use.
        /// </summary>
        public IThumbnailProvider ThumbnailProvider
        {
            get
            {
                if (_thumbnailProvider == null)
                {
                    _thumbnailProvider = Locator.Get<IThumbnailProvider>(
                        "ThumbnailProvider");
                }

                return _thumbnailProvider;
            }

            set { _thumbnailProvider = value; }
        }

        #endregion

        #region BinaryStorageService implementation

        /// <summary>
        /// Deletes the BinaryData record and the ".thumbnail" file next to the path that
        /// GetFilePath gives for this guid, name and info.
        /// </summary>
        public virtual void Remove(Guid guid, string p, FileInfoDto info)
        {
            string path = this.GetFilePath(guid.ToString(), p, info);
            this.BinaryDataDao.Delete(guid);
            File.Delete(path + ".thumbnail");
        }

        /// <summary>
        /// The name is first stripped of path and wildcard characters, so p must not be null.
        /// Example: p "a/b?.png", guid G and no RelatedId give root\ab.png_G. With RelatedId R they
        /// give root\R\ab.png_G, and the R folder is created if needed.
        /// </summary>
        protected virtual string GetFilePath(string guid, string p, FileInfoDto info)
        {
            // just safety check to avoid not existing folder etc...
            p = ToSafeFileName(p);
            if (info == null)
            {
                // without info
                return Path.Combine(FileRepositoryInfo.RepositoryRootPath, p + "_" + guid);
            }
            else
            {
                // With a related entity the file goes to a per-entity folder, with the id appended
                // to its name.
                if (info.RelatedId != null)
                {
                    var dir = Path.Combine(FileRepositoryInfo.RepositoryRootPath,
                        info.RelatedId.Value.ToString());
                    Directory.CreateDirectory(dir);
                    return Path.Combine(dir, p + "_" + guid);
                }
                else
                {
                    return Path.Combine(FileRepositoryInfo.RepositoryRootPath, p + "_" + guid);
                }
            }
        }

        /// <summary>
        /// When fname is empty, the record is loaded to learn the name and dates, which are copied
        /// into info, so info must not be null then. binLoaded keeps that record from being loaded
        /// a second time further down.
        /// </summary>
        public virtual byte[] Get(string id, string fname, string mime, FileInfoDto info)
        {
            BinaryData bin = null;
            // alwas load file info when it is not contained in id
            bool binLoaded = false;
            if (string.IsNullOrEmpty(fname))
            {
                bin = this.BinaryDataDao.Find(new Guid(id));
                fname = bin.FileName;
                info.Filename = bin.FileName;

                if (bin.Adddate.HasValue)
                {
                    info.Created = bin.Adddate.Value;
                }

                if (bin.Changedate.HasValue)
                {
                    info.Updated = bin.Changedate.Value;
                }

                binLoaded = true;
            }

            // only info about file was requested
            if (info.InfoOnly)
            {
                return null;
            }

            // for images thumbnail can be requested
            if (info.Thumbnail)
            {
                // Only MIME types containing "image" get a thumbnail, and any other type asked for
                // as a thumbnail returns null. mime must not be null here.
                if (mime.ToLowerInvariant().Contains("image"))
                {
                    string path = GetFilePath(id, fname, info) + ".thumbnail";
                    GenerateIfNotExists(id, path);
                    return File.ReadAllBytes(path);
                }
                else
                {
                    return null;
                }
            }

            if (!binLoaded)
            {
                bin = this.BinaryDataDao.Find(new Guid(id));
            }

            // Content may be stored bzip-compressed or raw. Only data that carries the bzip
            // signature is decompressed, so bytes written by Save come back unchanged.
            if (ZipHelper.IsBzip(bin.CompressedData))
            {
                return ZipHelper.Decompress(new MemoryStream(bin.CompressedData));
            }
            else
            {
                return bin.CompressedData;
            }
        }

        /// <summary>
        /// Builds the thumbnail only when it is missing. The full content is decompressed if needed
        /// and written to the path without the ".thumbnail" suffix, then scaled by the provider
        /// with size 200 and written to the suffixed path.
        /// </summary>
        private void GenerateIfNotExists(string id, string path)
        {
            if (!File.Exists(path))
            {
                path = path.Replace(".thumbnail", "");
                var bin = this.BinaryDataDao.Find(new Guid(id));
                byte[] data = ZipHelper.IsBzip(bin.CompressedData)
                    ? ZipHelper.Decompress(new MemoryStream(bin.CompressedData))
                    : bin.CompressedData;
                File.WriteAllBytes(path, data);

                // create thumbmnail
                var thmb = this.ThumbnailProvider.GenerateThumbnail(data, path, 200);
                File.WriteAllBytes(path + ".thumbnail", thmb);
            }
        }

        /// <summary>
        /// An empty id creates a new record; otherwise the existing one is loaded and overwritten.
        /// The sanitized name goes to both the record and cinfo, and the id the DAO assigns on save
        /// is put into cinfo before the disk path is built from it. Data is stored as given,
        /// without compression.
        /// </summary>
        public virtual void Save(string id, string fname, byte[] data, string mime, FileInfoDto cinfo)
        {
            // load binary entity
            BinaryData bin = new BinaryData();
            if (!string.IsNullOrEmpty(id))
            {
                bin = this.BinaryDataDao.Find(new Guid(id));
            }

            bin.FileName = cinfo.Filename = ToSafeFileName(fname);
            bin.CompressedData = data;

            bin = this.BinaryDataDao.Save(bin);
            cinfo.Id = bin.Id;

            string fpath = GetFilePath(bin.Id.ToString(), fname, cinfo);
            File.WriteAllBytes(fpath, data);

            if (cinfo.Thumbnail && mime.ToLowerInvariant().Contains("image"))
            {
                // create thumbmnail
                var thmb = this.ThumbnailProvider.GenerateThumbnail(data, fpath, 200);
                File.WriteAllBytes(fpath + ".thumbnail", thmb);
            }
        }

        public virtual void Rename(Guid id, string newName)
        {
            var binaryData = this.BinaryDataDao.Find(id);

            binaryData.FileName = newName;

            this.BinaryDataDao.Save(binaryData);
        }

        /// <summary>
        /// Only lookup by Id is handled. Any other search returns null, which subclasses take as
        /// the sign to run their own search.
        /// </summary>
        public virtual IList<FileDto> Search(FileSearchDto fileSearchObject)
        {
            AssertUtils.ArgumentNotNull(fileSearchObject, "fileSearchObject");
            if (fileSearchObject.Id != null)
            {
                var fdto = this.BinaryDataDao.Find(fileSearchObject.Id.Value);

                return new List<FileDto>()
                       {
                           fdto.CreateDto()
                       };
            }

            return null;
        }

        #endregion

        #region Privates

        /// <summary>
        /// Removes backslash, slash, double quote, asterisk, colon, question mark, angle brackets
        /// and pipe. For example, "c:\x|y.txt" becomes "cxy.txt". A null input throws.
        /// </summary>
        protected internal static string ToSafeFileName(string s)
        {
            return
                s.Replace("\\", "").
                    Replace("/", "").
                    Replace("\"", "").
                    Replace("*", "").
                    Replace(":", "").
                    Replace("?", "").
                    Replace("<", "").
                    Replace(">", "").
                    Replace("|", "");
        }

        #endregion
    }
}
