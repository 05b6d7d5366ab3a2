/*
 * Turns business-object changes into persisted change requests and keeps the object cache
 * informed. Each change is first checked against RequestObjectContainer: locked objects raise
 * RequestLockedException, objects already held in a pending request have that request reused, and
 * otherwise RequestFactory builds a new, update or delete request. Requests with no detected
 * changes are dropped. The rest are serialized to XML, saved through RequestData, and the cache is
 * notified once per saved request. RpeSession and RpeTransaction let callers buffer such requests
 * and save them together on Commit, instead of saving one request per call.
 */
using Welvolor.Dalnetix.AdminTool.BLL.Cache;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.RPE.Serialization;
using Welvolor.Dalnetix.AdminTool.RPE.Util;
using Welvolor.Dalnetix.AdminTool.VO;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public class RequestBO : BaseBO
    {
        /// <summary>
        /// Protected, so a subclass can assign its own instance here; otherwise created lazily on
        /// first access to Instance.
        /// </summary>
        protected static RequestBO _instance;

        public static RequestBO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RequestBO();
                }

                return _instance;
            }
        }

        protected RequestBO() { }

        /// <summary>
        /// Tells CacheBO which object a request touches. GetObjectId must return a value, because
        /// reading .Value on an empty result throws, and that exception is rewrapped.
        /// </summary>
        protected void UpdateCache(Request request)
        {
            try
            {
                Guid id;
                Type type;
                Boolean isNew;

                // For Modify the original object supplies the id and type and the cache is told it
                // is an existing object. Every other change type uses the request's object (the
                // original one for Delete) and is treated as new.
                if (request.RequestChangeType == RequestChangeType.Update)
                {
                    id = RpeUtil.GetObjectId(request.OriginalObject).Value;
                    type = request.OriginalObject.GetType();
                    isNew = false;
                }
                else
                {
                    id = RpeUtil.GetObjectId(request.RequestObject).Value;
                    type = request.RequestObject.GetType();
                    isNew = true;
                }

                CacheBO.Instance.NotifyAction(id, type, isNew);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Deserializes the XML first, so native requests follow the same object-id and type rules
        /// as Request objects.
        /// </summary>
        protected void UpdateCache(XmlNode NativeRequest)
        {
            try
            {
                Request request = RequestObjectSerializer.DeserializeRequest(NativeRequest);
                UpdateCache(request);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Order matters here: the request is stored before the cache is notified, so a failed save
        /// leaves the cache untouched.
        /// </summary>
        public void SaveNativeRequest(XmlNode nativeRequest)
        {
            try
            {
                RequestData.RequestSave(nativeRequest);
                UpdateCache(nativeRequest);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public void SaveNativeRequests(List<XmlNode> requests, int? BatchID)
        {
            try
            {
                // Null or empty input returns early without touching the database or the cache.
                if (requests == null || requests.Count == 0) return;
                // All requests go to RequestData in one call with the optional batch id. The cache
                // is then notified once per request, so if one notification fails, the earlier
                // ones have already been sent.
                RequestData.RequestsSave(requests, BatchID);
                foreach (XmlNode r in requests)
                {
                    UpdateCache(r);
                }
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public XmlNode LoadNativeRequest(Int32 requestId)
        {
            try
            {
                return RequestData.RequestLoadNative(requestId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public List<RequestVO> AvailableList(int pUserId)
        {
            try
            {
                List<RequestVO> requests = RequestDO.Instance.AvailableList(pUserId);

                foreach (RequestVO r in requests)
                {
                    // The localizable key is read from the full request XML, so this must happen
                    // before Data is cleared below.
                    r.ObjectLocalizableKey = RpeUtil.GetObjectLocalizableKey(r.Data);

                    // Replaces ChangeType with the record found for its id; that record's Name is
                    // used for the fallback Type.
                    r.ChangeType = ChangeTypeBO.Instance.FindById(r.ChangeType.Id);
                    if (string.IsNullOrEmpty(r.Type))
                    {
                        // For example, key "Customer" and change type name "Update" give the Type
                        // "Customer - Update".
                        r.Type = r.ObjectLocalizableKey + " - " + r.ChangeType.Name;
                    }
                    
                    // Avoid send the whole request 
                    r.Data = string.Empty;
                }

                return requests;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Applies the same enrichment and Data clearing as AvailableList, but to the requests
        /// already assigned to the given batch.
        /// </summary>
        public List<RequestVO> AssignedList(int batchId)
        {
            try
            {
                List<RequestVO> requests = RequestDO.Instance.AssignedList(batchId);

                foreach (RequestVO r in requests)
                {
                    r.ObjectLocalizableKey = RpeUtil.GetObjectLocalizableKey(r.Data);

                    r.ChangeType = ChangeTypeBO.Instance.FindById(r.ChangeType.Id);
                    if (string.IsNullOrEmpty(r.Type))
                    {
                        r.Type = r.ObjectLocalizableKey + " - " + r.ChangeType.Name;
                    }

                    //Avoid send the whole request 
                    r.Data = string.Empty;
                }

                return requests;
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        public void UpdateBatchRequests(int batchId, List<RequestVO> requests)
        {
            try
            {
                // The batch assignment is written first. Only after it succeeds is
                // RequestObjectNotifier told about each request, and that step needs every Id to
                // have a value.
                RequestDO.Instance.UpdateBatchRequests(batchId, requests);

                foreach (RequestVO r in requests)
                {
                    RequestObjectNotifier.RequestUpdated(r.Id.Value);
                }
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// objectId is typed as object because CreateRequest passes the nullable result of
        /// RpeUtil.GetObjectId, while CreateDeleteRequest passes the entity Id.
        /// </summary>
        public RequestObjectEditInfo GetObjectEditInfo(Type objectType, Object objectId)
        {
            try
            {
                // If object already exists in a request mode, it will be updated on that request...
                return RequestObjectContainer.GetObjectEditInfo(objectType, objectId);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Loads the request before deleting it, because the stored object is still needed
        /// afterwards to tell the cache what changed; id must have a value.
        /// </summary>
        public void Delete(Int32? id)
        {
            try
            {
                Request req = RequestData.RequestLoad(id.Value);
                RequestData.RequestDelete(id.Value);

                Guid guid;
                Type type;
                Boolean isNew;
                // An update request is reported to the cache against its original object with
                // isNew true. Other types use the request object and are flagged new unless the
                // request was a Delete.
                if (req.RequestChangeType == RequestChangeType.Update)
                {
                    guid = RpeUtil.GetObjectId(req.OriginalObject).Value;
                    type = req.OriginalObject.GetType();
                    isNew = true;
                }
                else
                {
                    guid = RpeUtil.GetObjectId(req.RequestObject).Value;
                    type = req.RequestObject.GetType();
                    isNew = (req.RequestChangeType != RequestChangeType.Delete);
                }

                CacheBO.Instance.NotifyAction(guid, type, isNew);
            }
            catch (Exception ex)
            {
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// A save is an update with no original, which makes CreateRequest build a new-object
        /// request when no request is already pending for the object.
        /// </summary>
        public void SaveObject(BEVO obj)
        {
            UpdateObject(null, obj);
        }

        public void UpdateObject(BEVO original, BEVO modified)
        {
            // Nothing is saved when there is no modified object, or when CreateRequest finds no
            // change.
            if (modified == null) return;

            Request req = CreateRequest(original, modified);
            if (req == null) return;

            SaveRequest(req);

        }

        /// <summary>
        /// Builds the request without saving it. RpeTransaction calls this to buffer changes, and
        /// UpdateObject calls it to save at once.
        /// </summary>
        public Request CreateRequest(BEVO original, BEVO modified)
        {
            if (modified == null) return null;

            Request req = null;

            RequestObjectEditInfo info = GetObjectEditInfo(modified.GetType(), RpeUtil.GetObjectId(modified));

            // Throws when the container reports that the object may not be edited, before any
            // request is built or loaded.
            if (!info.EditAllowed) throw new RequestLockedException();

            if (info.ManagedInRequest)
            {
                // An object already held in a pending request has that stored request reloaded
                // with its modified object replaced, so repeated edits build up in one request
                // instead of creating a second.
                req = LoadRequest(info.ManagedRequestId.Value);
                req.ModifiedObject = modified;
            }
            else
            {
                if (original == null)
                {
                    req = RequestFactory.CreateNewRequest(modified, null);
                }
                else
                {
                    req = RequestFactory.CreateUpdateRequest(original, modified, null);
                }
            }

            // See if no changes are detected between objects...
            if (!RequestObjectComparer.BuildRequestChangedInfoFromRequest(req).HasChanges) return null;
            return req;
        }

        public void DeleteObject(BEVO obj)
        {
            if (obj == null) return;

            Request req = CreateDeleteRequest(obj);
            if (req == null) return;

            SaveRequest(req);
        }

        /// <summary>
        /// Decides how a delete is recorded, based on any pending request for the object.
        /// </summary>
        public Request CreateDeleteRequest(BEVO obj)
        {
            if (obj == null) return null;

            Request req = null;
            RequestObjectEditInfo info = GetObjectEditInfo(obj.GetType(), obj.Id);

            if (!info.DeleteAllowed) throw new RequestLockedException();

            if (info.ManagedInRequest)
            {
                // A pending New or Delete request is removed immediately, and then a fresh delete
                // request is built below.
                if (info.RequestItemType == RequestChangeType.New || info.RequestItemType == RequestChangeType.Delete)
                {
                    Delete(info.ManagedRequestId.Value);
                }
                else if (info.RequestItemType == RequestChangeType.Update)
                {
                    // For a pending update, the stored request is returned as loaded, and no
                    // delete request is built.
                    req = LoadRequest(info.ManagedRequestId.Value);
                    return req;
                }
            }

            req = RequestFactory.CreateDeleteRequest(obj);
            return req;
        }

        /// <summary>
        /// Serializes with true as the second argument, then saves through SaveNativeRequest so the
        /// cache is notified as well.
        /// </summary>
        protected void SaveRequest(Request request)
        {
            XmlNode native = RequestObjectSerializer.SerializeRequest(request, true);
            this.SaveNativeRequest(native);
        }

        /// <summary>
        /// Passes the id along with the XML to the deserializer, whereas UpdateCache deserializes
        /// from XML alone.
        /// </summary>
        protected Request LoadRequest(int requestId)
        {
            XmlNode native = LoadNativeRequest(requestId);
            return RequestObjectSerializer.DeserializeRequest(requestId, native);
        }

        /// <summary>
        /// Each call creates an independent session with its own id.
        /// </summary>
        public static RpeSession BeginSession()
        {
            return new RpeSession();
        }


        /// <summary>
        /// Routes Save, Update and Delete either into the open RpeTransaction, where they are
        /// buffered, or straight to RequestBO, where each is saved at once. The session holds at
        /// most one transaction at a time.
        /// </summary>
        public class RpeSession : IDisposable
        {
            private Boolean isDisposed;
            private RpeTransaction tx;

            /// <summary>
            /// Session id.
            /// </summary>
            public readonly Guid Id;

            /// <summary>
            /// Reports whether the session has an active 
            /// RpeTransaction or not.
            /// </summary>
            public Boolean IsInActiveTransaction
            {
                get { return tx != null && tx.IsActive; }
            }

            public RpeSession()
            {
                this.Id = Guid.NewGuid();
            }

            /// <summary>
            /// Starting a transaction while one is still open rolls the old one back and discards
            /// its buffer; two BeginTransaction calls in a row leave only the second able to
            /// commit.
            /// </summary>
            public RpeTransaction BeginTransaction()
            {
                if (IsInActiveTransaction)
                {
                    tx.Rollback();
                }
                tx = new RpeTransaction(this);
                return tx;
            }

            // The following methods should be part of BaseBO. 
            // That change will require further refactoring. 
            // It might also require a clean-up of existing code 
            // mixing DO and BO calls.

            public void Save(BEVO obj)
            {
                // Even when the change is buffered, the edit-lock check and change detection run
                // now inside EnlistSave, so this call can throw RequestLockedException.
                if (IsInActiveTransaction)
                {
                    tx.EnlistSave(obj);
                }
                else
                {
                    RequestBO.Instance.SaveObject(obj);
                }
            }

            public void Update(BEVO original, BEVO modified)
            {
                if (IsInActiveTransaction)
                {
                    tx.EnlistUpdate(original, modified);
                }
                else
                {
                    RequestBO.Instance.UpdateObject(original, modified);
                }
            }

            public void Delete(BEVO obj)
            {
                if (IsInActiveTransaction)
                {
                    tx.EnlistDelete(obj);
                }
                else
                {
                    RequestBO.Instance.DeleteObject(obj);
                }
            }


            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Disposing the session disposes its current transaction, which rolls back if still
            /// open; a second Dispose does nothing.
            /// </summary>
            protected virtual void Dispose(Boolean isDisposing)
            {
                if (!this.isDisposed)
                {
                    if (isDisposing)
                    {
                        if (tx != null) tx.Dispose();
                    }

                    this.isDisposed = true;
                }
            }

            ~RpeSession()
            {
                Dispose(false);
            }
        }

        /// <summary>
        /// Commit moves Open to PartiallyCommited and then to Commited or Failed, while Rollback
        /// moves to Closed. Only Open counts as active.
        /// </summary>
        public enum TransactionState
        {
            Open,
            PartiallyCommited,
            Commited,
            Failed,
            Closed
        }

        /// <summary>
        /// Buffers requests built by RequestBO and saves them on Commit. Once committed or rolled
        /// back it is no longer active, and its session then sends further edits straight to
        /// RequestBO.
        /// </summary>
        public class RpeTransaction : IDisposable
        {
            private Boolean isDisposed;

            private readonly RpeSession session;

            /// <summary>
            /// Transaction id.
            /// </summary>
            public readonly Guid Id;


            public TransactionState State { get; private set; }

            /// <summary>
            /// Reports whether the transaction is active or not.
            /// </summary>
            public Boolean IsActive
            {
                get { return this.State == TransactionState.Open; }
            }

            // It would be nice to get rid of all these lists 
            // and buffer and operate directly on XML documents...
            private readonly List<Request> Requests = new List<Request>();

            public RpeTransaction(RpeSession session)
            {
                if (session == null) throw new ArgumentNullException("session");

                this.Id = Guid.NewGuid();
                this.session = session;
                State = TransactionState.Open;
            }

            /// <summary>
            /// A null request from CreateRequest means no change was detected, so nothing is
            /// enlisted.
            /// </summary>
            public void EnlistSave(BEVO obj)
            {
                Request req = RequestBO.Instance.CreateRequest(null, obj);
                if (req == null) return;

                Requests.Add(req);
            }

            public void EnlistUpdate(BEVO original, BEVO modified)
            {
                Request req = RequestBO.Instance.CreateRequest(original, modified);
                if (req == null) return;

                Requests.Add(req);
            }

            public void EnlistDelete(BEVO obj)
            {
                // A pending update is enlisted as that same update request. A pending New or
                // Delete request is deleted right here, not at Commit.
                Request req = RequestBO.Instance.CreateDeleteRequest(obj);
                if (req == null) return;

                Requests.Add(req);
            }

            /// <summary>
            /// Drops buffered requests without touching the database; requests already deleted
            /// during EnlistDelete stay deleted.
            /// </summary>
            public void Rollback()
            {
                Requests.Clear();
                State = TransactionState.Closed;
            }

            /// <summary>
            /// Commit does not check State, so calling it after Rollback saves nothing (the buffer
            /// is empty) yet still ends in Commited.
            /// </summary>
            public void Commit()
            {
                // Requests are saved one at a time with no database transaction around them. On
                // failure the earlier requests stay saved, State becomes Failed, and the exception
                // is rethrown to the caller.
                State = TransactionState.PartiallyCommited;

                try
                {
                    SaveEnlistedRequests();
                    // The buffer is cleared only on full success; after a failure it still holds
                    // every request, including those already saved.
                    Requests.Clear();
                    State = TransactionState.Commited;
                }
                catch (Exception)
                {
                    State = TransactionState.Failed;
                    throw;
                }
            }

            private void SaveEnlistedRequests()
            {
                // NOTE: The following code should save all requests in a 
                // single operation. In addition, this code should be exectuted
                // within the context of a database transaction in order to 
                // obtain a "all-or-nothing" behavior.

                foreach (Request req in Requests)
                {
                    // Each request goes through SaveNativeRequest, so the cache is notified for
                    // each request as it is saved.
                    XmlNode nativeRequest = RequestObjectSerializer.SerializeRequest(req, true);
                    
                    RequestBO.Instance.SaveNativeRequest(nativeRequest);
                }
            }


            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Only an Open transaction is rolled back; Commited, Failed or Closed ones keep their
            /// state.
            /// </summary>
            public void Dispose(Boolean isDisposing)
            {
                if (!this.isDisposed)
                {
                    if (State == TransactionState.Open)
                    {
                        Rollback();
                    }

                    this.isDisposed = true;
                }
            }

            ~RpeTransaction()
            {
                Dispose(false);
            }
        }
    }
}
