/*
 * Declares notification operations: listing notifications with an onlyWithoutAnswer filter,
 * uploading an answer key for a message id, and fetching attachments by id or by optional user id.
 * SimpleAttachmentDto aliases the Common AttachmentDto.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.SYTEVIA.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using SimpleAttachmentDto = Dalnetix.Common.Service.Contract.Dto.AttachmentDto;

namespace Dalnetix.SYTEVIA.Service.Contract
{
    public interface IJOINotificationService
    {
        IList<NotificationDto> GetNotfications(bool onlyWithoutAnswer);
        void UploadResult(Guid msg, string answerKey);
        SimpleAttachmentDto GetAttachment(Guid attachmentId);
        List<SimpleAttachmentDto> GetUserAttachments(Guid? userId);
    }
}
