/*
 * File storage operations; Save and Get address files by a string id, while Remove and Rename take
 * a Guid, and Search returns a list of FileDto.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.FileStorage;

public interface IStorageStrategy
{
    void Remove(Guid guid, string p, FileInfoDto info);
    byte[] Get(string id, string fname, string mime, FileInfoDto info);
    void Save(string id, string fname, byte[] data, string mime, FileInfoDto cinfo);
    void Rename(Guid id, string newName);

    IList<FileDto> Search(FileSearchDto pFileSearchObject);
}
