/*
 * Passes sync saves of change log columns, given either as a VO or as a data row, to
 * ChangeLogColumnDO.
 */
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects
{
    public class ChangeLogColumnBO
    {
        #region Static methods

        public static bool SyncSave(ChangeLogColumnVO pVO)
        {
            return ChangeLogColumnDO.Instance.SyncSave(pVO);
        }

        public static bool SyncSave(System.Data.DataRow pData)
        {
            return ChangeLogColumnDO.Instance.SyncSave(pData);
        }
        #endregion
    }
}
