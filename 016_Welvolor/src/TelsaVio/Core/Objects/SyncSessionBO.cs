/*
 * Drives one synchronisation session for a user. StartSend creates and persists a new session
 * record. PrepareClientData has the data layer generate items for one value object up to
 * maxSyncItemId and records them as a session detail. UpdateStatusCompleted marks the session
 * done. saveDetail and PrepareClientData both use the session's Owner, so StartSend or a Values
 * assignment must come first.
 */
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects
{
    public class SyncSessionBO : IBusinessObject
    {
        public IValueObject ValuesVO
        {
            get { return Values; }
        }

        public SyncSessionVO Values { get; set; } = new SyncSessionVO();

        private void save()
        {
            SyncSessionDO.Instance.save(Values);
        }

        private void updateStatus()
        {
            SyncSessionDO.Instance.updateStatus(Values);
        }

        public void saveDetail(SyncSessionDetailVO pDetail)
        {
            SyncSessionDetailDO.Instance.save(pDetail, Values.Owner);
        }

        public void UpdateStatusCompleted()
        {
            Values.Status = SyncSessionVO.SyncSessionStatus.Completed;
            updateStatus();
        }

        public void StartSend(UserVO pUser)
        {
            // Replaces any earlier session with a fresh one; details created before this still
            // point at the old value object.
            Values = new SyncSessionVO();
            Values.DateStart = System.DateTime.Now;
            Values.Owner = pUser;
            Values.Status = SyncSessionVO.SyncSessionStatus.New;
            Values.Direction = SyncSessionVO.SyncSessionDirection.Download;
            save();
        }
        
        
        public SyncSessionDetailVO PrepareClientData(BaseVO pValueObject, int maxSyncItemId)
        {
            // A null data set means there is nothing to send, and no detail is created or saved.
            // Otherwise the first table is renamed to the value object's SyncName, and its row
            // count becomes RecordsCount.
            DataSet oClientData = SyncSessionDO.Instance.syncGenerateItems(pValueObject, Values.Owner, maxSyncItemId);
            if (oClientData == null)
            {
                return null;
            }
            oClientData.Tables[0].TableName = pValueObject.SyncName;
            var detailVo = new SyncSessionDetailVO { Session = Values, BeTypeNumber = pValueObject.BeTypeNumber,
                Status = SyncSessionDetailVO.SyncSessionDetailStatus.New, ValObj = pValueObject, ClientData = oClientData,
                RecordsCount = oClientData.Tables[0].Rows.Count};
            SyncSessionDetailDO.Instance.save(detailVo, Values.Owner);
            return detailVo;
        }

        public static void DeletedSyncItems(List<System.Guid> ids, int maxSyncId)
        {
            SyncSessionDetailDO.Instance.DeletedSyncItems(ids, maxSyncId);
        }
    }
}
