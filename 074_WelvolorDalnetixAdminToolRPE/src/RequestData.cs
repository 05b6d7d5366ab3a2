using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.RPE.Data;
using Welvolor.Dalnetix.AdminTool.RPE.Serialization;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	/// <summary>
	/// Poskytuje administraciu requestov a dat ho obsahujucich.
	/// </summary>
	public static class RequestData
	{
		/// <summary>
		/// Datova trieda pre pracu s DB.
		/// </summary>
		public static SqlRequestDataProvider Provider { private get; set; }

        public static void RequestSave(XmlNode nativeRequest)
        {
            var request = RequestObjectSerializer.DeserializeRequest(nativeRequest);
            RequestRow requestRow;
            // The provider returns the stored row, which is what observers receive rather than the
            // deserialized request.
            Provider.RequestSave(request, out requestRow);
            // A request that already had an id before saving counts as an update; one without an
            // id counts as newly created.
            if (request.RequestId != null)
            {
                RequestObjectNotifier.RequestUpdated(requestRow);
            }
            else
            {
                RequestObjectNotifier.RequestCreated(requestRow);
            }
        }
        

        public static void RequestsSave(List<XmlNode> nativeRequests, int? batchId)
        {
            // An empty or null list saves nothing and sends no notifications.
            if (nativeRequests == null || nativeRequests.Count == 0) return;
                
            // Null nodes are dropped, so the request list can be shorter than the input list.
            var requests = nativeRequests.Where(nativeRequest => nativeRequest != null).Select(
                nativeRequest =>
                    {
                        var request = RequestObjectSerializer.DeserializeRequest(nativeRequest);
                        // Every request in the call is assigned the same batch, and a null batch
                        // id is also written onto each request.
                        request.BatchId = batchId;
                        return request;
                    }).ToList();

            List<RequestRow> requestRows;
            Provider.RequestsSave(requests, out requestRows);

            // Rows are matched to requests by position, so the provider is expected to return one
            // row per request in the same order.
            for (var i = 0; i < requests.Count; i++)
            {
                // The id is read after saving, so this relies on the provider leaving a new
                // request's id null, as the single-save path does.
                if (requests[i].RequestId != null)
                {
                    RequestObjectNotifier.RequestUpdated(requestRows[i]);
                }
                else
                {
                    RequestObjectNotifier.RequestCreated(requestRows[i]);
                }
            }
        }

        /// <summary>
        /// Nacita request.
        /// </summary>
        /// <param name="requestId"></param>
		public static Request RequestLoad(int requestId)
		{
		    return Provider.RequestLoad(requestId);
		}

        /// <summary>
        /// Nacita request.
        /// </summary>
        /// <param name="requestId"></param>
        /// <returns>Request.</returns>
		public static XmlNode RequestLoadNative(int requestId)
		{
			return Provider.RequestLoadNative(requestId);
		}

        public static string RenderScriptTemplates(Request pRequest)
        {
            return Provider.RenderScriptTemplates(pRequest);
        }

        #region Batch methods

        /// <summary>
        /// Vrati zaznam o davke s danim id.
        /// </summary>
        /// <param name="batchId">Id davky</param>
        public static BatchRow BatchRowFindById(int batchId)
        {
            return Provider.BatchRowFindById(batchId);
        }

        /// <summary>
        /// Vrati zaznam o requeste s danym id.
        /// </summary>
        /// <param name="requestId">Id requestu</param>
        public static RequestRow RequestRowFindById(int requestId) {
            return Provider.RequestRowFindById(requestId);
        }

        /// <summary>
        /// Nacita requesty z davky bez XML.
        /// </summary>
        /// <param name="batch"></param>
        /// <returns></returns>
        public static List<RequestRow> RequestListByBatchId(int batch)
        {
            return Provider.RequestListByBatchId(batch);
        }

        /// <summary>
        /// Metoda pre ziskanie pevnych datasetov potrebnych pre Dialogy.
        /// </summary>
        /// <returns></returns>
        public static StaticLists StaticListsRetrieve()
        {
            return Provider.StaticListsRetrieve();
        }

        /// <summary>
        /// Metoda pre ziskanie pevnych datasetov potrebnych pre Dialogy.
        /// </summary>
        /// <returns></returns>
        public static MetadataStaticLists MetadataStaticListsRetrieve()
        {
            return Provider.MetadataStaticListsRetrieve();
        }

        public static RequestStaticLists ReqStaticListsRetrieve(bool pIsTest)
        {
            return Provider.ReqStaticListsRetrieve(pIsTest);
        }

        /// <summary>
        /// Vytvori novu davku.
        /// </summary>
        public static void BatchCreate(out int batchId, string name, string note, DateTime? validFrom, DateTime? validTo)
        {
            Provider.BatchCreateInternal(out batchId, name, note, validFrom, validTo);
            // Observers are told only after the provider call returns, so a failed create sends no
            // notification.
            RequestObjectNotifier.BatchAdded(batchId);
        }

        /// <summary>
        /// Upravi davku.
        /// </summary>
         public static void BatchEdit(int batchId, string name, string note, DateTime? validFrom, DateTime? validTo)
         {
             Provider.BatchEditInternal(batchId, name, note, validFrom, validTo);
             // Edit, lock, unlock and scheduling all raise the same updated notification, so
             // observers cannot tell them apart.
             RequestObjectNotifier.BatchUpdated(batchId);
         }

        /// <summary>
        /// Vymaze davku.
        /// </summary>
         public static void BatchDelete(int batchId)
        {
            Provider.BatchDelete(batchId);
            // The deletion notice carries only the id, since the batch no longer exists for
            // observers to load.
            RequestObjectNotifier.BatchDeleted(batchId);
        }

         /// <summary>
         /// Nastavi davku ako zamknutu.
         /// </summary>
         public static void BatchLock(int batchId)
         {
             Provider.BatchLock(batchId);
             RequestObjectNotifier.BatchUpdated(batchId);
         }


         /// <summary>
         /// Nastavi davku ako odomknutu.
         /// </summary>
         public static void BatchUnlock(int batchId)
         {
             Provider.BatchUnlock(batchId);
             RequestObjectNotifier.BatchUpdated(batchId);
         }
         

         /// <summary>
         /// Nastavi batch na naplanovanie na datum
         /// </summary>
         /// <param name="batchId">Id batch-u</param>
         public static void ScheduleBatch(int batchId, DateTime pScheduleDate)
         {
             Provider.SetBatchScheduled(batchId, pScheduleDate);
             RequestObjectNotifier.BatchUpdated(batchId);
         }
         
         
         /// <summary>
         /// Metoda pre overenie ci Batch obsahuje nejake requesty.
         /// </summary>
         /// <param name="batchId">Id batch-u</param>
         public static bool BatchHasRequests(int batchId)
         {
             return Provider.BatchHasRequests(batchId);
         }

         /// <summary>
         /// Provede skripty.
         /// </summary>
         /// <param name="batchId"></param>
         /// <param name="executionType"></param>
         /// <param name="connectionType"></param>
         /// <param name="pSetStatusOptional">Status davky sa nastavi na hodnotu vratenu procedurou alebo FAIL ak vratila 1</param>
         public static List<ExecutionResult> BatchExecuteSripts(int batchId, ExecutionType executionType, ConnectionType connectionType, bool ignoreWarnings, bool pSetStatusOptional)
         {
             var executionResult = Provider.BatchExecuteSripts(batchId, executionType, connectionType, ignoreWarnings, pSetStatusOptional);
             // Execution can change the batch status, so observers are notified after every run,
             // also when results report errors.
             RequestObjectNotifier.BatchUpdated(batchId);
             return executionResult;
         }

        public static void ExecuteCustomSript(string script, ExecutionType executionType, ConnectionType connectionType)
        {
            // Custom scripts are tied to no batch, so no observer is notified.
            Provider.ExecuteCustomScript(script, executionType, connectionType);
        }

         public static string BatchGetSripts(int batchId, bool pAddGOs, string name, string note)
         {
             return Provider.BatchGetSripts(batchId, pAddGOs, name, note);
         }

        #endregion

        #region RequestItem listing and loading

        /// <summary>
        /// Vrati zoznam zaznamov pre RequestItems pre danu instanciu.
        /// </summary>
        /// <paramref name="appEntityElementId"/>
        /// <returns>Zoznam RequestItems.</returns>
        public static RequestItemRowCollection RequestItemListByAppEntityElementId(int appEntityElementId)
        {
            return Provider.RequestItemListByAppEntityElementId(appEntityElementId);
        }

        /// <summary>
        /// Findna a loadne entitu pre daný <see cref="RequestItemRow"/>.
        /// </summary>
        /// <param name="requestItem"></param>
        /// <returns></returns>
        public static object GetObjectForRequestItem(RequestItemRow requestItem)
        {
            return Provider.GetObjectForRequestItem(requestItem);
        }

        #endregion

        #region Delete requests

        /// <summary>
        /// Vymaze pozadovku.
        /// </summary>
        /// <param name="requestId">Identifikator pozadovky.</param>
        public static void RequestDelete(int requestId)
        {
            Provider.RequestDeleteInternal(requestId);
            // Observers are notified after the provider delete has returned.
            RequestObjectNotifier.RequestDeleted(requestId);
        }

        #endregion

        public static List<Guid> GetEntityElementIdsFromBatch(int batchId)
        {
            return Provider.GetEntityElementIdsFromBatch(batchId);
        }
    }
}
