/*
 * Defines a serializable update request entity that extends BaseObject and fixes its type number
 * in the constructor. Its public properties are all virtual and cover the owner, the request type,
 * timestamps, free-text data and notes, the closed flag, the status and an optional reference.
 */
using System;
using Dalnetix.Common.Domain;

using Dalnetix.Core.Domain;
using Dalnetix.UpdateRequest.Service.Contract.Dto;

namespace Dalnetix.UpdateRequest.Dao.Contract.Domain
{
    [Serializable]
    public class UpdateRequest: BaseObject
    {
        public UpdateRequest()
        {
            // The type number is set before any property. A later assignment can still change it,
            // because the constructor does not guard it.
            BeTypeNumber = 500;
        }
        public virtual Guid Owner { get; set; }
        public virtual DramerexType UpdReqType { get; set; }
        public virtual DateTime? DateClosed { get; set; }
        public virtual DateTime DateCreated { get; set; }
        public virtual DateTime? ServerTime { get; set; }
        public virtual string Data { get; set; }
        public virtual string Note { get; set; }
        public virtual string OpNote { get; set; }
        public virtual int Closed { get; set; }
        public virtual ReqActKey? ReqActKey { get; set; }
        public virtual ReqStatus ReqStatus { get; set; }
        public virtual Guid? RefBe { get; set; }
        public virtual int? RefBeType { get; set; }
    }
}
