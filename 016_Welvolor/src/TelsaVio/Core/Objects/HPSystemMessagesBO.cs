/*
 * Static pass-through that returns whatever HPSystemMessageDO finds for the given user.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects
{
    public static class HPSystemMessagesBO
    {
        public static List<HPSystemMessageVO> findForUser(UserVO pVO)
        {
            return HPSystemMessageDO.findForUser(pVO);
        }
    }
}
