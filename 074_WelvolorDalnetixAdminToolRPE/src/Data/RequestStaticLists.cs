/*
 * Keeps a process-wide, in-memory cache of change requests and their batches. It is loaded once
 * through RequestData and then kept current by handlers on RequestObjectNotifier events. Request
 * events are chained on one task, so they apply in the order they were raised. Batch events each
 * start their own task and may interleave. Every read and write of the two lists locks the
 * RequestStaticLists type, the same lock that the singleton accessor and Reset use. When a batch
 * reaches an approved status, its requests are dropped from the cache.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Serilog;

using Welvolor.Dalnetix.AdminTool.RPE.Configuration;

namespace Welvolor.Dalnetix.AdminTool.RPE.Data
{
    /// <summary>
    /// caches RPE requests on server for far faster front end performance (on local DBs and due to less calls to WebServer)
    /// </summary>
    public class RequestStaticLists : CachedLists
    {
        /// <summary>
        /// Logger tagged with this class as its source context.
        /// </summary>
        static readonly ILogger Log = Serilog.Log.ForContext<RequestStaticLists>();
        const string LOG_PREFIX = "RPE Request Cache: ";
        /// <summary>
        /// Evaluated once at type initialization, so RuntimeConfig must already be initialized when
        /// this class is first used; later config changes do not alter it.
        /// </summary>
        static readonly bool isTest = RuntimeConfig.ApplicationRunMode == ApplicationRunModes.Test;
        /// <summary>
        /// Singleton instance, created lazily in Instance and replaced in Reset.
        /// </summary>
        static RequestStaticLists instance;

        /// <summary>
        /// Each entry pairs a RequestRow with the BatchRow cached for it. The batch is null when no
        /// batch with that BatchId was in Batches at load or add time.
        /// </summary>
        readonly List<RequestObjectInfo> RequestInfos; // cached for quick access
        /// <summary>
        /// Cached batch rows. Request infos hold references to these, and BatchUpdated replaces
        /// both the list entry and those references.
        /// </summary>
        readonly List<BatchRow> Batches;

        readonly object requestQueueLock = new object();
        /// <summary>
        /// Starts as an empty task, so the first queued change has something to continue from.
        /// </summary>
        System.Threading.Tasks.Task requestQueue = System.Threading.Tasks.Task.Factory.StartNew(() => { });

        /// <summary>
        /// runs request changes one after another, in the order their events were raised
        /// </summary>
        void EnqueueRequestChange(Action action)
        {
            // ContinueWith runs the action whatever the previous task's outcome. The lock makes
            // each new continuation chain onto the latest task, so changes run one at a time in
            // the order they were queued.
            lock (requestQueueLock)
                requestQueue = requestQueue.ContinueWith(t => action());
        }

        /// <summary>
        /// lazy load the first time it's called
        /// </summary>
        public static RequestStaticLists Instance
        {
            get
            {
                // This type lock is shared with Reset and every cache method, so the first load
                // blocks cache reads and writes until it finishes.
                lock (typeof(RequestStaticLists))
                {
                    if (instance == null)
                        instance = RequestData.ReqStaticListsRetrieve(isTest);

                    return instance;
                }
            }
        }

        /// <summary>
        /// allow outside RPE project to do full client reload
        /// </summary>
        public static void Reset()
        {
            lock (typeof(RequestStaticLists))
            {
                // Does nothing if the cache was never loaded; the next Instance call loads it
                // then.
                if (instance != null)
                {
                    // Unsubscribing first stops the old instance from updating its own lists after
                    // it has been replaced.
                    RequestObjectNotifier.AfterBatchAdded -= instance.RequestObjectNotifier_AfterBatchAdded;
                    RequestObjectNotifier.AfterBatchUpdated -= instance.RequestObjectNotifier_AfterBatchUpdated;
                    RequestObjectNotifier.AfterBatchDeleted -= instance.RequestObjectNotifier_AfterBatchDeleted;

                    RequestObjectNotifier.AfterRequestCreated -= instance.RequestObjectNotifier_AfterRequestCreated;
                    RequestObjectNotifier.AfterRequestUpdated -= instance.RequestObjectNotifier_AfterRequestUpdated;
                    RequestObjectNotifier.AfterRequestDeleted -= instance.RequestObjectNotifier_AfterRequestDeleted;
                    // The new instance's constructor subscribes its own handlers, so after a reset
                    // only the new instance listens.
                    instance = RequestData.ReqStaticListsRetrieve(isTest);
                }
            }
        }

        /// <summary>
        /// Builds the cache from rows already retrieved. A null batch list becomes empty. Batches
        /// must be assigned before LoadRequestInfos runs, because it looks up each request's batch
        /// there.
        /// </summary>
        public RequestStaticLists(List<BatchRow> batches, List<RequestRow> requests)
        {
            Batches = batches ?? new List<BatchRow>();
            RequestInfos = LoadRequestInfos(requests);

            // These subscriptions stay in place until Reset removes them.
            RequestObjectNotifier.AfterBatchAdded += RequestObjectNotifier_AfterBatchAdded;
            RequestObjectNotifier.AfterBatchUpdated += RequestObjectNotifier_AfterBatchUpdated;
            RequestObjectNotifier.AfterBatchDeleted += RequestObjectNotifier_AfterBatchDeleted;

            RequestObjectNotifier.AfterRequestCreated += RequestObjectNotifier_AfterRequestCreated;
            RequestObjectNotifier.AfterRequestUpdated += RequestObjectNotifier_AfterRequestUpdated;
            RequestObjectNotifier.AfterRequestDeleted += RequestObjectNotifier_AfterRequestDeleted;
        }

        // wrapped in a task so the Save call in RD returns immediately, no reason to wait for this to complete
        void RequestObjectNotifier_AfterRequestCreated(object sender, RequestObjectChangedEventArgs e)
        {
            EnqueueRequestChange(() =>
            {
                // Exceptions are logged here so the queued task does not fault and later changes
                // still run.
                try { RequestAdded(e.Request); }
                catch (Exception x) { Log.Error(x, x.Message); }
            });
        }

        void RequestObjectNotifier_AfterRequestUpdated(object sender, RequestObjectChangedEventArgs e)
        {
            EnqueueRequestChange(() =>
            {
                // Request events run their tasks in the order raised; the lock in each update
                // method keeps the lists consistent.
                try
                {
                    // happens if the batch was updated through batch screen
                    if (e.Request == null)
                        RequestUpdated(RequestData.RequestRowFindById(e.RequestId));
                    else
                        RequestUpdated(e.Request);
                }
                catch (Exception x) { Log.Error(x, x.Message); }
            });
        }

        void RequestObjectNotifier_AfterRequestDeleted(object sender, RequestObjectChangedEventArgs e)
        {
            EnqueueRequestChange(() =>
            {
                // An unknown id is only logged inside RequestDeleted.
                try { RequestDeleted(e.RequestId); }
                catch (Exception x) { Log.Error(x, x.Message); }
            });
        }

        void RequestObjectNotifier_AfterBatchAdded(object sender, BatchEventArgs e)
        {
            // Unlike request events, each batch event starts its own task. Two batch changes, or a
            // batch change and a queued request change, may therefore run in either order; only
            // the type lock keeps each one whole.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    // The event carries only an id, so the row is fetched by id before it is
                    // cached.
                    BatchRow batch = RequestData.BatchRowFindById(e.BatchId);
                    BatchAdded(batch);
                }
                catch (Exception x) { Log.Error(x, x.Message); }
            });
        }

        void RequestObjectNotifier_AfterBatchUpdated(object sender, BatchEventArgs e)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    BatchRow batch = RequestData.BatchRowFindById(e.BatchId);
                    BatchUpdated(batch);
                }
                catch (Exception x) { Log.Error(x, x.Message); }
            });
        }

        void RequestObjectNotifier_AfterBatchDeleted(object sender, BatchEventArgs e)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    // Removes only the batch row. Requests that point at it keep their Batch
                    // reference.
                    BatchDeleted(e.BatchId);
                }
                catch (Exception x) { Log.Error(x, x.Message); }
            });
        }

        /// <summary>
        /// load the cache with the requests (RequestRow) and associate them with the right batch (BatchRow)
        /// </summary>
        /// <param name="requests"></param>
        /// <returns></returns>
        List<RequestObjectInfo> LoadRequestInfos(List<RequestRow> requests)
        {
            // This local list shadows the field; the constructor assigns the result to the field.
            List<RequestObjectInfo> RequestInfos = new List<RequestObjectInfo>();
            if (requests != null)
            {
                foreach (RequestRow request in requests)
                {
                    // Batches.Find returns null when no batch has the request's BatchId. Such a
                    // request is cached with no batch until BatchAdded links it.
                    RequestObjectInfo requestInfo = new RequestObjectInfo(
                        Batches.Find(b => b.BatchId == request.BatchId), request);

                    RequestInfos.Add(requestInfo);
                }
            }
            return RequestInfos;
        }

        #region CRUD methods for RPE Request Cache on server
        /// <summary>
        /// adds the request to the cache, replacing an existing entry for the same request
        /// </summary>
        /// <param name="request">RequestRow from database</param>
        void RequestAdded(RequestRow request)
        {
            // Uses the same type lock as Instance and Reset, so this cannot interleave with a
            // reload or another change.
            lock (typeof(RequestStaticLists))
            {
                RequestObjectInfo requestInfo = new RequestObjectInfo(
                    Batches.Find(b => b.BatchId == request.BatchId), request);

                // Any existing entry is replaced instead of being added twice, so an add keeps one
                // entry per RequestId.
                RequestObjectInfo existingRequestInfo = RequestInfos.Find(r => r.Request.RequestId == request.RequestId);
                if (existingRequestInfo != null)
                {
                    Log.Error(LOG_PREFIX + "Request {0} wasn't supposed to be in the server cache, but was ", request.RequestId);
                    RequestInfos.Remove(existingRequestInfo);
                }

                RequestInfos.Add(requestInfo);
                Log.Information(LOG_PREFIX + "Request {0} added to cache ", request.RequestId);
            }
        }

        public void RequestDeleted(int requestId)
        {
            lock (typeof(RequestStaticLists))
            {
                RequestObjectInfo requestInfo = RequestInfos.Find(r => r.Request.RequestId == requestId);
                if (requestInfo == null)
                    Log.Error(LOG_PREFIX + "Request {0} was supposed to be in the server cache, but wasn't ", requestId);
                else
                   RequestInfos.Remove(requestInfo);

                Log.Information(LOG_PREFIX + "Request {0} removed from cache ", requestId);
            }
        }

        public void RequestUpdated(RequestRow request)
        {
            lock (typeof(RequestStaticLists))
            {
                // Built before the lookup, so the new info takes whatever batch is cached now for
                // the request's BatchId, which may differ from the old entry's batch.
                RequestObjectInfo newRequestInfo = new RequestObjectInfo(
                    Batches.Find(b => b.BatchId == request.BatchId), request);

                RequestObjectInfo requestInfo = RequestInfos.Find(r => r.Request.RequestId == request.RequestId);
                if (requestInfo == null)
                    Log.Error(LOG_PREFIX + "Request {0} was supposed to be in the server cache, but wasn't ", request.RequestId);
                else
                   RequestInfos.Remove(requestInfo);

                RequestInfos.Add(newRequestInfo); // still add so if there is an error previous version is repaired
                Log.Information(LOG_PREFIX + "Request {0} updated in cache ", request.RequestId);
            }
        }

        public void BatchAdded(BatchRow batch)
        {
            lock (typeof(RequestStaticLists))
            {
                BatchRow existingBatch = Batches.Find(b => b.BatchId == batch.BatchId);
                if (existingBatch != null)
                {
                    Log.Error(LOG_PREFIX + "Batch {0} wasn't supposed to be in the server cache, but was", batch.BatchId);
                    Batches.Remove(existingBatch);
                }

                Batches.Add(batch);
                // Links requests that were cached before their batch arrived; requests that
                // already hold a batch are left unchanged.
                foreach (RequestObjectInfo r in RequestInfos.FindAll(x => x.Batch == null && x.RequestRow.BatchId == batch.BatchId))
                    r.Batch = batch;
                Log.Information(LOG_PREFIX + "Batch {0} added to cache ", batch.BatchId);
            }
        }

        public void BatchDeleted(int batchId)
        {
            lock (typeof(RequestStaticLists))
            {
                BatchRow batchInfo = Batches.Find(b => b.BatchId == batchId);
                if (batchInfo == null)
                    Log.Error(LOG_PREFIX + "Batch {0} was supposed to be in the server cache, but wasn't ", batchId);
                else
                    Batches.Remove(batchInfo);
                Log.Information(LOG_PREFIX + "Batch {0} removed from cache ", batchId);
            }
        }

        // status value of batch has changed, its requests will be removed from the cache or updated based on its status
        public void BatchUpdated(BatchRow batch)
        {
            lock (typeof(RequestStaticLists))
            {
                BatchRow batchInfo = Batches.Find(b => b.BatchId == batch.BatchId);
                if (batchInfo == null)
                    Log.Error(LOG_PREFIX + "Batch {0} was supposed to be in the server cache, but wasn't ", batch.BatchId);
                else
                    Batches.Remove(batchInfo);
                Batches.Add(batch); // if it was not in the cache earlier, there will still be a record in database for it so add regardless
                Log.Information(LOG_PREFIX + "Batch {0} updated in cache ", batch.BatchId);

                // An unknown status id makes GetBatchStatusById return null, so .Key throws. By
                // then the batch row has already been replaced, and the calling handler logs the
                // exception.
                string batchStatusKey = StaticLists.Instance.GetBatchStatusById(batch.BatchStatusId).Key;
                // && binds tighter than ||, so a live-OK status counts in any run mode, and a
                // test-OK status counts only when isTest is true. For example, with isTest false,
                // APPLICATION_TEST_OK gives false.
                bool isApprovedBatchStatus = batchStatusKey == "APPLICATION_LIVE_OK" ||
                    batchStatusKey == "APPLICATION_TEST_OK" && isTest;

                // This pass only logs; the list itself is changed after the loop.
                List<RequestObjectInfo> existingRequestInfos = RequestInfos.FindAll(r => r.Batch != null && r.Batch.BatchId == batch.BatchId);
                foreach (RequestObjectInfo requestInfo in existingRequestInfos)
                {
                    if (isApprovedBatchStatus)
                        Log.Information(LOG_PREFIX + "Request {0} batch status updated in cache and request removed", requestInfo.Request.RequestId);
                    else
                        Log.Information(LOG_PREFIX + "Request {0} batch status updated in cache ", requestInfo.Request.RequestId);

                }
                // For an approved batch, its requests are dropped from the cache. Otherwise each
                // request gets the new batch row, so its status reads as current. Requests whose
                // Batch is null are untouched in both cases.
                if (isApprovedBatchStatus)
                    RequestInfos.RemoveAll(r => r.Batch != null && r.Batch.BatchId == batch.BatchId);
                else
                    foreach (RequestObjectInfo r in RequestInfos.FindAll(r => r.Batch != null && r.Batch.BatchId == batch.BatchId))
                        r.Batch = batch; // update the batch status
            }
        }

        public RequestObjectInfo GetObjectInfo(Type objectType, object entityId)
        {
            // entityId may be a Guid or its string form. A string is parsed by new Guid, which
            // throws on a bad format. Null or any other type fails the unboxing cast.
            string entityIdString = entityId as string;
            Guid entityIdentifier = entityIdString != null ? new Guid(entityIdString) : (Guid)entityId;
            lock (typeof(RequestStaticLists))
            {
                // Each cached ReferenceEntityId is unboxed as a Guid for the comparison. The first
                // match in list order is returned, or null if there is none.
                RequestObjectInfo requestInfo = RequestInfos.Find(r => r.Request.ObjectType == objectType &&
                    (Guid)r.RequestRow.ReferenceEntityId == entityIdentifier);
                return requestInfo;
            }
        }

        /// <summary>
        /// FindAll returns a new list, but its items are the cached infos themselves, whose Batch a
        /// later BatchUpdated may reassign.
        /// </summary>
        public List<RequestObjectInfo> GetAllChangedObjects(Type objectType)
        {
            lock (typeof(RequestStaticLists))
            {
                List<RequestObjectInfo> requestInfo = RequestInfos.FindAll(r => r.Request.ObjectType == objectType);
                return requestInfo;
            }
        }

        /// <summary>
        /// Matches the same way as GetObjectInfo but takes a Guid directly; FirstOrDefault returns
        /// null when nothing matches.
        /// </summary>
        public RequestObjectInfo GetChangedObject(Type type, Guid id)
        {
            lock (typeof(RequestStaticLists))
            {
                return RequestInfos.FirstOrDefault(r => r.Request.ObjectType == type && (Guid)r.RequestRow.ReferenceEntityId == id);
            }
        }

        /// <summary>
        /// Requests with no cached batch never match, even if their row's BatchId equals batchId.
        /// </summary>
        public List<RequestObjectInfo> GetAllChangedObjects(int batchId)
        {
            lock (typeof(RequestStaticLists))
            {
                List<RequestObjectInfo> requestInfo = RequestInfos.FindAll(r => r.Batch != null && r.Batch.BatchId == batchId);
                return requestInfo;
            }
        }

        /// <summary>
        /// Applies no filter; every cached request info is in the copy.
        /// </summary>
        public List<RequestObjectInfo> GetAllCountryChangedObjects()
        {
            // Returns a copy of the cached list taken under the lock, so the caller can read it
            // outside the lock.
            lock (typeof(RequestStaticLists))
                return new List<RequestObjectInfo>(RequestInfos);
        }
        #endregion CRUD methods for RPE Request Cache on server
    }
}
