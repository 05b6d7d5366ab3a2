/*
 * Describes one warehouse operation by name and code. It has a Guid Id, fresh per instance unless
 * one is passed in, and a Clone that copies its values with or without that Id.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Warehouse
{
    [Serializable()]
    public class WHOperationVO : BEVO
    {
        //Constructors

        public WHOperationVO()
            : base()
        {
            this.Id = Guid.NewGuid();
        }

        public WHOperationVO(Guid pId)
            : base()
        {
            this.Id = pId;
        }

        //Properties

        public String Name { get; set; }

        public String Code { get; set; }

        //Clone

        public override AtVO Clone(bool pCloneId)
        {
            WHOperationVO lOperation = new WHOperationVO();
            // Without pCloneId the copy keeps the new Guid from its constructor, so it is a
            // separate operation.
            if (pCloneId) lOperation.Id = this.Id;
            lOperation.Name = this.Name;
            lOperation.Code = this.Code;
            return lOperation;
        }
    }
}
