/*
 * Business-layer pass-through for notification jobs. Listing, fetching the next scheduled job,
 * saving and deleting all forward straight to NotificationJobDO. The only behaviour this class
 * adds is that any exception from the data layer is rethrown as a BusinessException with the same
 * message and the original exception as its inner exception.
 */
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class NotificationJobBO
    {
        private static NotificationJobBO instance;

        /// <summary>
        /// Lazily created on first access; the class declares no constructor, so its implicit
        /// public one also lets callers create instances directly.
        /// </summary>
        public static NotificationJobBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NotificationJobBO();
                }
                return instance;
            }
        }


        public List<NotificationJobVO> List()
        {
            try
            {
                return NotificationJobDO.Instance.List();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns a single job, not a list; NotificationJobDO decides which job counts as next.
        /// </summary>
        public NotificationJobVO ListNextScheduled()
        {
            try
            {
                return NotificationJobDO.Instance.ListNextScheduled();
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public void Save(NotificationJobVO pVO)
        {
            try
            {
                NotificationJobDO.Instance.Save(pVO);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
        public void Delete(int pId)
        {
            try
            {
                NotificationJobDO.Instance.Delete(pId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
