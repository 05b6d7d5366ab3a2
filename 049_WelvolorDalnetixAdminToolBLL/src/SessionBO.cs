/*
 * Saves a session record through SessionDO, running the save inside RetryHelper.Retry and
 * rewrapping any exception that still escapes as a BusinessException.
 */
using Welvolor.Dalnetix.AdminTool.Common.Utils;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
using System;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public static class SessionBO
    {
        public static void Save(SessionVO pSession)
        {
            try
            {
                RetryHelper.Retry(3, () => { SessionDO.Instance.Save(pSession); }, 0);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
