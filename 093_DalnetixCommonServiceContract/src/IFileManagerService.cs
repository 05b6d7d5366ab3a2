/*
 * Contract for stored files: deleting, storing raw bytes under an optional id, renaming, fetching,
 * searching by criteria and mapping an extension to a MIME type.
 */
namespace Dalnetix.Common.Service.Contract
{
    using Dalnetix.Common.Service.Contract.Dto;
    using System;
    using System.Collections.Generic;

    public interface IFileManagerService
    {
        void DeleteFile(Guid p, FileInfoDto info);

        FileDto Store(Guid? id, string pname, byte[] data, FileInfoDto info);

        void Rename(Guid id, string newName);

        FileDto Get(Guid pId, FileInfoDto info);

        IList<FileDto> Search(FileSearchDto pFileSearchObject);

        string GetMimeType(string extension);
    }
}
