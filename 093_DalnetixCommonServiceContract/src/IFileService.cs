/*
 * Contract for a local folder path and for storing or finding a person's attachment by type; both
 * attachment calls may return null, and unique defaults to true.
 */
namespace Dalnetix.Common.Service.Contract
{
    using System;
    using Dalnetix.Common.Service.Contract.Dto;

    public interface IFileService
    {
        string GetLocalPath(string folder);

        PersonAttachmentDto? UpdateAttachment(Guid personId, string fileName, byte[] data, DramerexTypeDto type, bool unique = true);

        PersonAttachmentDto? FindAttachment(Guid personId, DramerexTypeDto type);
    }
}
