/*
 * Maps an update request from the TelsaVio.Core.Values type into the admin tool's UpdateRequestVO
 * in one static method. Fields are renamed on the way, for example Closed to IsClosed, OpNote to
 * OperatorNote and ActionKey to ReqActionKey, and the owner and type references are reduced to
 * their Ids.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.UpdateRequest;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class UpdateRequestFactory
    {
        public static UpdateRequestVO CreateUpdateRequestVO(TelsaVio.Core.Values.UpdateRequestVO proxyObject)
        {
            if (proxyObject == null)
                return null;

            UpdateRequestVO atObject = new UpdateRequestVO(proxyObject.Id);

            atObject.IsClosed = proxyObject.Closed;
            atObject.Created = proxyObject.CreatedDate;
            atObject.Data = proxyObject.Data;
            atObject.DateClosed = proxyObject.DateClosed;
            atObject.Note = proxyObject.Note;
            atObject.OperatorNote = proxyObject.OpNote;

            if (proxyObject.Owner != null)
            {
                atObject.OwnerId = proxyObject.Owner.Id;
            }
            atObject.RefBEId = proxyObject.ReferencedObjectId;
            // The three type numbers are nullable on the source. When one has no value, the
            // matching RefBENo, RelBE1No or RelBE2No is not assigned and keeps the VO's initial
            // value, while the paired Id fields are always copied as they are.
            if (proxyObject.ReferencedObjectBETypeNumber.HasValue)
            {
                atObject.RefBENo = proxyObject.ReferencedObjectBETypeNumber.Value;
            }
            atObject.RelBE1Id = proxyObject.ReferencedRelatedObject1Id;
            if (proxyObject.ReferencedRelatedObject1BETypeNumber.HasValue)
            {
                atObject.RelBE1No = proxyObject.ReferencedRelatedObject1BETypeNumber.Value;
            }
            atObject.RelBE2Id = proxyObject.ReferencedRelatedObject2Id;
            if (proxyObject.ReferencedRelatedObject2BETypeNumber.HasValue)
            {
                atObject.RelBE2No = proxyObject.ReferencedRelatedObject2BETypeNumber.Value;
            }
            atObject.ReqActionKey = proxyObject.ActionKey;
            atObject.ServerTime = proxyObject.ServerTime;
            atObject.Status = proxyObject.StatusKey;

            if (proxyObject.Type != null)
            {
                atObject.UpdateRequestType = proxyObject.Type.Id;
            }

            return atObject;
        }
    }
}
