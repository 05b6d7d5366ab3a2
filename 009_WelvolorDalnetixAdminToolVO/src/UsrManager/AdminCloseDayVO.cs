/*
 * Records a close date for one user and activity key, with all three values marked for sync. Clone
 * copies all three. The Id is copied only on request; otherwise the new Guid from the constructor
 * stays.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    [Serializable()]
    [SynchronizationIdAttribute("Id")]
    public class AdminCloseDayVO : BEVO
    {
        [SynchronizationAttribute()]
        public DateTime CloseTo { get; set; }
        
        [SynchronizationAttribute()]
        public Guid UserId { get; set; }

        [SynchronizationAttribute()]
        public string ActivityKey { get; set; }


        public override AtVO Clone(bool pCloneId)
        {
            AdminCloseDayVO loAdminCloseDayVO = new AdminCloseDayVO();
            if (pCloneId)
                loAdminCloseDayVO.Id = Id;
            loAdminCloseDayVO.CloseTo = CloseTo;
            loAdminCloseDayVO.UserId = UserId;
            loAdminCloseDayVO.ActivityKey = ActivityKey;
            return loAdminCloseDayVO;
        }

        public AdminCloseDayVO()
        {
            base.Id = System.Guid.NewGuid();
        }

        /// <summary>
        /// Rebuilds an entry whose Id is already known instead of drawing a new one.
        /// </summary>
        public AdminCloseDayVO(Guid pId)
        {
            base.Id = pId;
        }
    }
}
