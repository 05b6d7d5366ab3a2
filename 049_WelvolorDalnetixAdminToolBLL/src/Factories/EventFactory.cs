/*
 * Builds event-management VOs: an event type copied from a generic core-data type, and an
 * assignment linking a UP group to an event type, with linked objects reduced to Ids.
 */
using Welvolor.Dalnetix.AdminTool.VO.Events;
using Welvolor.Dalnetix.AdminTool.BLL;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class EventFactory
    {
        /// <summary>
        /// Copies Id, Name, Key, Sorder and GroupId; typeVO is dereferenced without a null check,
        /// so callers must pass a non-null value.
        /// </summary>
        public static EventTypeVO CreateEventTypeVO(Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO typeVO)
        {
            EventTypeVO eventTypeVO = new EventTypeVO(typeVO.Id)
            {
                Name = typeVO.Name,
                Key = typeVO.Key,
                Sorder = typeVO.Sorder,
                GroupId = typeVO.GroupId
            };
            return eventTypeVO;
        }

        public static UPGroupAssignmentVO CreatUPGroupAssignmentVO(dalnetix.Core.Values.EventManagement.EventTypeUpGroupAssignmentVO proxyObject)
        {
            UPGroupAssignmentVO vo = new UPGroupAssignmentVO(proxyObject.Id);
            if (proxyObject.UpGroup != null)
                vo.UpGroupId = proxyObject.UpGroup.Id;

            if (proxyObject.EventType != null)
                vo.TypeId = proxyObject.EventType.Id;
            vo.Sorder = proxyObject.Sorder;
            return vo;
        }
        
    }
}
