/*
 * Keeps uploaded files in the cache service as FileDto entries keyed by the id string, each
 * expiring 30 minutes after Save. Get and Remove use the same key, and renaming or searching is
 * not supported.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.FileStorage;
using Spring.Util;

namespace Dalnetix.Common.Service.FileStorage
{
    public class CacheFileStrategy : IStorageStrategy
    {
        public ICacheService CacheService { get; set; }

        public void Remove(Guid guid, string p, FileInfoDto info)
        {
            this.CacheService.Remove(guid.ToString());
        }

        /// <summary>
        /// fname and mime are ignored; the cached name is copied into info.
        /// </summary>
        public byte[] Get(string id, string fname, string mime, FileInfoDto info)
        {
            var file = this.CacheService.Get<FileDto>(id);
            info.Filename = file.Filename;
            return file.Data;
        }

        /// <summary>
        /// An empty id gets a fresh Guid, which is also put into cinfo; otherwise id must parse as
        /// a Guid.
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
            var fileDto = new FileDto();
            fileDto.Id = cinfo.Id.Value;
            fileDto.Data = data;
            fileDto.Filename = cinfo.Filename;
            this.CacheService.Add<FileDto>(fileDto, id, DateTimeOffset.Now.AddMinutes(30));
        }


        public void Rename(Guid id, string newName)
        {
            throw new NotImplementedException();
        }

        #region Service methods

        public virtual IList<FileDto> Search(FileSearchDto pFileSearchObject)
        {
            AssertUtils.ArgumentNotNull(pFileSearchObject, "pFileSearchObject");
            throw new NotImplementedException();
        }

        #endregion
    }
}
