/*
 * Stores change requests for administrative objects in SQL Server through stored procedures, and
 * turns them into SQL scripts that are rendered, stored per batch and executed. A Request is
 * stamped with the modifying user and flattened into a RequestRow with depth-first
 * RequestItemRows, checked against RequestObjectContainer edit rules, then written under a static
 * lock inside one transaction. Batches move between status keys through WorkflowManager. Locking
 * renders and saves the scripts of every item in the batch, unlocking deletes them, and execution
 * replays the stored scripts in one transaction that is committed for validation and rolled back
 * otherwise. The metadata caches MetadataStaticLists and StaticLists are filled by retrieve
 * methods here, and the rest of the class reads ids, templates and sort orders from them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.RPE.Configuration;
using Welvolor.Dalnetix.AdminTool.RPE.Data;
using Welvolor.Dalnetix.AdminTool.RPE.DataAccess;
using Welvolor.Dalnetix.AdminTool.RPE.Providers;
using Welvolor.Dalnetix.AdminTool.RPE.Serialization;
using Welvolor.Dalnetix.AdminTool.RPE.Util;
using System.Xml;
using Microsoft.Data.SqlClient;
using System.Reflection;
using System.Xml.XPath;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
    public class SqlRequestDataProvider
    {
        /// <summary>
        /// Connection string for the provider's own database, used by every call that goes through
        /// ConnectionHolder; script execution instead uses connection strings taken from
        /// StaticLists.
        /// </summary>
        private readonly string _sqlConnectionString;

        /// <summary>
        /// Stamps the current modified-user name and a status derived from the request's change
        /// type onto both object graphs. A null request, or a null original or modified object, is
        /// skipped without error. It has to run before BuildRequestRowFromRequest, because that
        /// method serializes the objects into Data, and the stamps would otherwise not reach the
        /// stored XML.
        /// </summary>
        private void UpdateModifiedUser(Request request)
        {
            if (request == null)
                return;

            // The same status is applied to both graphs, so an update request marks its original
            // and its modified objects alike.
            var modifiedStatus = RpeUtil.GetModifiedStatusByRequestChangeType(request.RequestChangeType);
            if (request.OriginalObject != null)
            {
                RpeUtil.UpdateModifiedUserOnObject(request.OriginalObject, UserIdentity.GetModifiedUserName(), 
                    modifiedStatus, true);
            }
            if (request.ModifiedObject != null)
            {
                RpeUtil.UpdateModifiedUserOnObject(request.ModifiedObject, UserIdentity.GetModifiedUserName(), 
                    modifiedStatus, true);
            }
        }

        /// <summary>
        /// The order of steps matters. The stamp must precede serialization. The build must precede
        /// the edit check, because the check needs the ReferenceEntityId the build computes. The
        /// check throws before any database write. The out row is the same instance that was saved,
        /// so after the call it carries the RequestId assigned by the stored procedure.
        /// </summary>
        public void RequestSave(Request request, out RequestRow row)
        {
            UpdateModifiedUser(request);

            var requestRow = BuildRequestRowFromRequest(request);
            // Uses the request's own RequestId and change type, so re-saving an existing request
            // passes the ownership test while a fresh request (null id) for an object that is
            // already managed by a request is rejected.
            CheckForSaveRequestRow(request.ObjectType, requestRow.ReferenceEntityId, request.RequestId,
                                   request.RequestChangeType);
            // Saves through the lock-protected single-request overload, which commits the request
            // row and all its items together.
            RequestSave(requestRow);

            row = requestRow;
        }

        /// <summary>
        /// Batch variant: a null list yields a null out list and no database access, and null
        /// entries inside the list are dropped rather than failing. The returned rows line up with
        /// the non-null input requests in their original order.
        /// </summary>
        public void RequestsSave(List<Request> requests, out List<RequestRow> requestRows)
        {
            if (requests == null)
            {
                requestRows = null;
                return;
            }

            // Verwandle die Requests zu Request-Rows.
            requestRows = requests.Where(request => request != null)
                                  .Select(request =>
                                  {
                                      // Stamping happens inside the projection; ToList forces it,
                                      // so every request is stamped and built before the first
                                      // database write.
                                      UpdateModifiedUser(request);
                                      return BuildRequestRowFromRequest(request);
                                  }).ToList();

            // All rows share one transaction, so if any row fails nothing of the whole list is
            // committed.
            RequestsSave(requestRows);
        }

        /// <summary>
        /// Enforces the edit rules kept by RequestObjectContainer. Editing must be allowed at all.
        /// If the object is already managed in a request, the change type must match and the
        /// caller's requestId must equal the managing request's id. Example: an object managed by
        /// request 12 with change type Update can be saved by request 12 as Update; request 15 or a
        /// null id throws the "another user" message, and request 12 as Delete throws the
        /// change-type message.
        /// </summary>
        private void CheckForSaveRequestRow(Type type, object entityId, int? requestId, RequestChangeType changeType)
        {
            var objectEditInfo = RequestObjectContainer.GetObjectEditInfo(type, entityId);
            if (!objectEditInfo.EditAllowed)
            {
                throw new InvalidOperationException(objectEditInfo.EditNotAllowedMessage);
            }

            if (objectEditInfo.ManagedInRequest)
            {
                if ((objectEditInfo.RequestItemType != changeType))
                {
                    throw new InvalidOperationException(SR.Request_for_this_item_has_diffrent_change_type);
                }
                // A null requestId always fails this test, because HasValue is false before the id
                // comparison is reached.
                if (!(requestId.HasValue && (objectEditInfo.ManagedRequestId == requestId.Value)))
                {
                    throw new InvalidOperationException(SR.Request_for_this_item_was_created_by_another_user);
                }
            }
        }

        /// <summary>
        /// Loads the stored request (RequestLoad throws ApplicationException when the id is absent)
        /// and serializes it back to an XmlNode with the true flag, unlike the false flag used when
        /// building the stored Data.
        /// </summary>
        public XmlNode RequestLoadNative(int requestId)
        {
            return RequestObjectSerializer.SerializeRequest(RequestLoad(requestId), true);
        }

        /// <summary>
        /// Internal entry point over the private delete; it opens its own connection and uses no
        /// transaction or lock.
        /// </summary>
        internal void RequestDeleteInternal(int requestId)
        {
            RequestDelete(requestId);
        }

        /// <summary>
        /// Static, so RequestSave and RequestsSave are serialized across all provider instances in
        /// the process; other writes such as script saves and batch status changes do not take it.
        /// </summary>
        static readonly object saveLock = new object();

        /// <summary>
        /// Create one RequestRow from one Request. Also create RequestItemRow
        /// for each modified Core-Object.
        /// </summary>
        protected RequestRow BuildRequestRowFromRequest(Request request)
        {
            // The comparer yields a tree of RequestChangedInfo nodes. The root's modified/original
            // objects and RequestItemType decide the request-level id and change type below, and
            // the whole tree is walked for items.
            var requestChangedInfo = RequestObjectComparer.BuildRequestChangedInfoFromRequest(request);

            RequestRow requestRow;
            // For an existing request the stored row is reloaded, so fields this method does not
            // set (Note, ValidFrom, ValidTo, Flag, CreateDate) keep their database values; a new
            // request gets the defaults from RequestRowCreate.
            if (request.RequestId.HasValue)
            {
                requestRow = RequestRowFindById((int)request.RequestId);
            }
            else
            {
                requestRow = RequestRowCreate();
            }

            // Prefers the modified object and falls back to the original one, which is the only
            // object a delete request carries; the true flag differs from the false flag used for
            // individual items.
            requestRow.ReferenceEntityId = RpeUtil.GetObjectId(requestChangedInfo.ModifiedObject ?? requestChangedInfo.OriginalObject, true);
            // Set RequestRow.ChangeTypeId based on ChangeType of the first RequestItem
            requestRow.ChangeTypeId =
                StaticLists.Instance.GetChangeTypeByKey(GetChangeTypeKey(requestChangedInfo.RequestItemType)).ChangeTypeId;
            // Data holds the whole request serialized, independent of the per-item Data written
            // for each RequestItemRow.
            requestRow.Data = RequestObjectSerializer.SerializeRequest(request, false);
            // BatchId may be null, which CreateInputParam later turns into a database NULL.
            requestRow.BatchId = request.BatchId;

            // An explicit display name wins; otherwise the name comes from the modified object, or
            // from the original one when the modified object is null.
            if (!string.IsNullOrEmpty(request.DisplayName))
            {
                requestRow.DisplayName = request.DisplayName;
            }
            else
            {
                requestRow.DisplayName = request.ModifiedObject != null ?
                    RequestFactory.GetRequestNameFromObject(request.ModifiedObject) :
                    RequestFactory.GetRequestNameFromObject(request.OriginalObject);
            }

            // Tree items are added before summary items because BuildSummaryRequestItemRow reads
            // the maximum Order of the items already present.
            BuildRequestItemRowRecursive(requestRow, requestChangedInfo);
            BuildSummaryRequestItemRow(request, requestRow, requestChangedInfo);

            // The request sorts by its earliest item. Example: items with orders 30, 10 and 20
            // give the request Order 10. Enumerable.Min throws InvalidOperationException on an
            // empty sequence, so a request must produce at least one item.
            requestRow.Order = (from requestItem in requestRow.RequestItems
                                select requestItem.Order).Min();

            // Fill appropriate type string in case this request is created from RequestObjectContainer
            requestRow.Type = RpeUtil.GetObjectLocalizableKey(request.ObjectType) + " - " + request.RequestChangeType.ToString();

            // The null-forgiving operator only silences the compiler; Value on a null int? throws
            // InvalidOperationException, so a user id must be available when a row is built.
            requestRow.UserId = UserIdentity.GetUserId()!.Value;

            return requestRow;
        }

        /// <summary>
        /// Adds a summary item only for requests whose object type name is "User2VO" and that
        /// contain at least one "BEGeoUnitVO" item. Each "User2VO" item gets one SummaryRequestItem
        /// row of type RefreshSyncDistricts, with the same reference id, change type and data
        /// version. Example: item orders 10, 20 and 40 give every summary row Order 41, so they
        /// come after all other items.
        /// </summary>
        private void BuildSummaryRequestItemRow(Request request, RequestRow requestRow, RequestChangedInfo rci)
        {
            if (request.ObjectType.Name == "User2VO")
            {
                if (requestRow.RequestItems.Any(a => a.ObjectType.Name == "BEGeoUnitVO"))
                {
                    // Computed once before the loop, so several summary rows share the same Order
                    // rather than counting upward.
                    var maximumOrder = requestRow.RequestItems.Max(a => a.Order);

                    // The summary rows use the sql entity registered for SummaryRequestItem,
                    // chosen per change type and data version of the corresponding User2VO item.
                    var appSummaryElement = MetadataStaticLists.Instance.GetAppEntityElementByObjectType(typeof(SummaryRequestItem));

                    // Rows are collected apart and appended after the loop, so the Where query
                    // over RequestItems is not enumerated while that collection is being added to.
                    var addRequestItems = new RequestItemRowCollection();
                    foreach (var user2ItemRow in requestRow.RequestItems.Where(a => a.ObjectType.Name == "User2VO"))
                    {
                        var user2SqlEntityRow = MetadataStaticLists.Instance.GetSqlEntitiesByAppEntityElementIdAndChangeTypeIdAndDataVersion(
                            appSummaryElement.AppEntityElementId, user2ItemRow.ChangeTypeId, user2ItemRow.DataVersion);
                        var summaryRequestItemRow = new RequestItemRow();
                        summaryRequestItemRow.ReferenceEntityId = user2ItemRow.ReferenceEntityId;
                        summaryRequestItemRow.SqlEntityId = user2SqlEntityRow.SqlEntityId;
                        summaryRequestItemRow.Order = maximumOrder + 1;
                        summaryRequestItemRow.ChangeTypeId = user2ItemRow.ChangeTypeId;
                        summaryRequestItemRow.ObjectType = typeof(SummaryRequestItem);
                        // Builds a Guid from the reference id's string form, so that id must be a
                        // GUID string; Guid's constructor throws FormatException otherwise.
                        summaryRequestItemRow.Data =
                            RequestObjectSerializer.SerializeObject(new SummaryRequestItem(new Guid(user2ItemRow.ReferenceEntityId.ToString()), SummaryRequestItem.SummaryRequestType.RefreshSyncDistricts));
                        summaryRequestItemRow.DataVersion = user2ItemRow.DataVersion;
                        addRequestItems.Add(summaryRequestItemRow);
                    }

                    foreach (var rowToAdd in addRequestItems)
                    {
                        requestRow.RequestItems.Add(rowToAdd);
                    }
                }
            }
        }

        /// <summary>
        /// This method ensures that the info tree is traversed in depth first order.
        /// Each RequestChangedInfo which contains changes will be converted into a
        /// RequestItemRow to save in database.
        /// </summary>
        private void BuildRequestItemRowRecursive(RequestRow requestRow, RequestChangedInfo rci)
        {
            // The node's own rows are added before recursing, which gives pre-order depth-first
            // insertion. Example: a root A with children B (which has child C) and D yields rows
            // in the order A, B, C, D.
            foreach (var requestItemRow in CreateRequestItemRows(rci))
            {
                requestRow.RequestItems.Add(requestItemRow);
            }

            // Children are visited even when the parent is skipped, so a collection node adds no
            // rows itself but its changed elements still do.
            foreach (var childRci in rci.ChildRequestChanges)
            {
                BuildRequestItemRowRecursive(requestRow, childRci);
            }
        }

        /// <summary>
        /// This method create a RequestItemRow from a RequestChangedInfo, only if the
        /// RequestChangedInfo decribes a real modified object.
        /// </summary>
        private RequestItemRowCollection CreateRequestItemRows(RequestChangedInfo rci)
        {
            // Returns between zero and two rows for a single node; the empty collection returned
            // on skipped nodes lets the caller iterate without null checks.
            var objectType = rci.ObjectType;
            var requestItemRowCollection = new RequestItemRowCollection();

            // If the RequestChangedInfo describes with ObjectType Collection,
            // nothing to save at this time for the collection, because only modified
            // objects should be saved.
            if (typeof(System.Collections.IEnumerable).IsAssignableFrom(objectType))
                return requestItemRowCollection;

            // If no changes for this object, nothing to save.
            if (!rci.ChangedProperties.ContainsChanges)
                return requestItemRowCollection;

            // For each saveable object (original object at DELETES, modified objects else)
            // create a requestItemRow
            if (rci.OriginalObject != null)
                requestItemRowCollection.Add(CreateRequestItemRow(rci, objectType, rci.OriginalObject, "ORIGINAL"));
            // When both objects are set, both rows are produced, ORIGINAL first, and they differ
            // only in data version, serialized data and possibly reference id.
            if (rci.ModifiedObject != null)
                requestItemRowCollection.Add(CreateRequestItemRow(rci, objectType, rci.ModifiedObject, "MODIFIED"));

            return requestItemRowCollection;
        }

        /// <summary>
        /// Resolves metadata for one item row. The change type id comes from the node's
        /// RequestItemType, the AppEntityElement is found by CLR type and supplies the item Order,
        /// and the SqlEntity is picked by element id, change type id and dataVersion ("ORIGINAL" or
        /// "MODIFIED"). Metadata therefore needs a SqlEntity for each such combination in use.
        /// </summary>
        private RequestItemRow CreateRequestItemRow(RequestChangedInfo rci, Type objectType, object valueObject, string dataVersion)
        {
            // The reference id comes from the object itself with the false flag, so ORIGINAL and
            // MODIFIED rows take their ids from their own objects.
            var referenceEntityId = RpeUtil.GetObjectId(valueObject, false);
            var changeTypeId =
                StaticLists.Instance.GetChangeTypeByKey(GetChangeTypeKey(rci.RequestItemType)).ChangeTypeId;
            // Get important information from database to fill RequestItemRow
            var appEntityElementRow = MetadataStaticLists.Instance.GetAppEntityElementByObjectType(objectType);
            var sqlEntityRow =
                MetadataStaticLists.Instance.
                    GetSqlEntitiesByAppEntityElementIdAndChangeTypeIdAndDataVersion(
                        appEntityElementRow.AppEntityElementId, changeTypeId, dataVersion);
            
            // RequestItemId stays at its default, and RequestSave inserts it as given after
            // deleting all earlier items of the request.
            var requestItemRow = new RequestItemRow
                                       {
                                           ReferenceEntityId = referenceEntityId,
                                           SqlEntityId = sqlEntityRow.SqlEntityId,
                                           Order = appEntityElementRow.Order,
                                           ChangeTypeId = changeTypeId,
                                           ObjectType = objectType,
                                           Data = RequestObjectSerializer.SerializeObject(valueObject),
                                           DataVersion = dataVersion
                                       };
            return requestItemRow;
        }

        /// <summary>
        /// Translates a ModifiedStatus into the key under which StaticLists stores change types
        /// ("NEW", "UPDATE", "DELETE"); any other value throws InvalidOperationException without a
        /// message.
        /// </summary>
        private string GetChangeTypeKey(ModifiedStatus modifiedStatus)
        {
            switch (modifiedStatus)
            {
                case ModifiedStatus.New:
                    return "NEW";
                case ModifiedStatus.Update:
                    return "UPDATE";
                case ModifiedStatus.Delete:
                    return "DELETE";
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Defaults for a new request: valid from the local current time and open-ended to
        /// DateTime.MaxValue, flag 'A'. RequestId stays 0, which RequestSave sends as NULL so the
        /// procedure assigns a new id.
        /// </summary>
        private RequestRow RequestRowCreate()
        {
            return new RequestRow
                       {
                           ValidFrom = DateTime.Now,
                           ValidTo = DateTime.MaxValue,
                           Flag = 'A'
                       };
        }

        #region ScriptGeneration

        /// <summary>
        /// Renders scripts for a stored batch. Every request of the batch and every stored item of
        /// each request is deserialized and run through its SqlEntity's templates, with the batch
        /// row passed to the builder. All resulting scripts are saved in one transaction, then
        /// combined into one text. BatchLock relies on this to persist scripts before the status
        /// becomes LOCKED.
        /// </summary>
        public virtual string RenderScriptTemplates(int batchId)
        {
            BatchRow batch = BatchRowFindById(batchId);
            var scripts = new RequestItemScriptRowCollection();

            // Requests and items are processed in the order the stored procedures return them, and
            // scripts are added in that same order.
            var requestList = RequestListByBatchId(batchId);
            foreach (var requestRow in requestList)
            {
                RequestItemRowCollection requestItemRowCollection =
                    RequestItemListByRequestId(requestRow.RequestId);
                foreach (var requestItem in requestItemRowCollection)
                {
                    // render script (i.e. the sqlStatement of the template of
                    // the script belonging to this request item)
                    var requestItemScriptRows = BuildRequestItemScripts(requestItem, batch);
                    foreach (var requestItemScript in requestItemScriptRows)
                        scripts.Add(requestItemScript);
                }
            }

            // save all scripts for all request items
            RequestItemSaveScripts(scripts);

            // Name and note are null, so the header contains only the engine line, the date and
            // the separator.
            return BuildStringFromRequestItemScripts(scripts, null, null);
        }

        /// <summary>
        /// Renders a preview for an unsaved or changed request. Scripts are built from the
        /// in-memory rows with no batch, and neither the request nor the scripts are written to the
        /// database; a request with an id still reads its stored row while being built. The user
        /// stamping repeats UpdateModifiedUser inline.
        /// </summary>
        public virtual string RenderScriptTemplates(Request pRequest)
        {
            var modifiedStatus = RpeUtil.GetModifiedStatusByRequestChangeType(pRequest.RequestChangeType);
            // Update the modified user of all child objects
            if (pRequest.OriginalObject != null)
            {
                RpeUtil.UpdateModifiedUserOnObject(pRequest.OriginalObject, UserIdentity.GetModifiedUserName(), modifiedStatus, true);
            }
            if (pRequest.ModifiedObject != null)
            {
                RpeUtil.UpdateModifiedUserOnObject(pRequest.ModifiedObject, UserIdentity.GetModifiedUserName(), modifiedStatus, true);
            }

            var scripts = new List<RequestItemScriptRow>();

            RequestRow requestRow = BuildRequestRowFromRequest(pRequest);

            foreach (var requestItem in requestRow.RequestItems)
            {
                // Scripts are sorted by the AppEntityElement order of their item instead of by the
                // item's position in the request.
                var appEntityElementRow = MetadataStaticLists.Instance.GetAppEntityElementByObjectType(requestItem.ObjectType);
                // render script (i.e. the sqlStatement of the template of
                // the script belonging to this request item)
                int i = 0;
                // SecondaryOrder restarts at 0 for each item, so it only ranks scripts within one
                // item.
                foreach (var requestItemScript in BuildRequestItemScripts(requestItem, null))
                {
                    requestItemScript.Order = appEntityElementRow.Order;
                    requestItemScript.SecondaryOrder = i++;
                    scripts.Add(requestItemScript);
                }
            }
            // Sorts by Order, then SecondaryOrder. Example: item X (order 20) gives s0 and s1, and
            // item Y (order 10) gives t0; the result is t0, s0, s1. Two items with the same order
            // interleave as a0, b0, a1, b1. List.Sort is not stable, so pairs that are fully equal
            // have no fixed relative order.
            scripts.Sort((a, b) => (a.Order == b.Order) ? a.SecondaryOrder.CompareTo(b.SecondaryOrder) : a.Order.CompareTo(b.Order));
            return BuildStringFromRequestItemScripts(new RequestItemScriptRowCollection(scripts), null, null);
        }

        /// <summary>
        /// Transform all script rows to a single big script.
        /// </summary>
        protected virtual string BuildStringFromRequestItemScripts(RequestItemScriptRowCollection scripts,
            string name, string note)
        {
            // Three builders keep the final grouping. Validation scripts flagged ExecuteFirst go
            // straight into the main text, modification scripts collect in the second, and other
            // validation scripts in the third. Example: input V1(first), M1, V2, M2, V3(first)
            // becomes V1, V3, M1, M2, V2. Rows of any other script type are dropped.
            var allScripts = new System.Text.StringBuilder();
            var modifScripts = new System.Text.StringBuilder();
            var valScripts = new System.Text.StringBuilder();


            allScripts.AppendLine("-- Request Processing Engine");
            // Uses local time in day.month.year format, so the header of two renderings of the
            // same batch differs.
            allScripts.AppendLine("-- Date: " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"));
            // AppendFormat writes a literal CRLF, while AppendLine uses Environment.NewLine; the
            // two coincide only on Windows.
            if (!string.IsNullOrEmpty(name))
                allScripts.AppendFormat("-- Name: {0}\r\n", name);
            if (!string.IsNullOrEmpty(note))
                allScripts.AppendFormat("-- Note: {0}\r\n", note);
            allScripts.AppendLine("--");
            allScripts.AppendLine();


            foreach (var requestItemScript in scripts)
            {
                if (requestItemScript is RequestItemValidationScriptRow && (requestItemScript as RequestItemValidationScriptRow).ExecuteFirst)
                    allScripts.AppendLine(requestItemScript.Script);

                if (requestItemScript is RequestItemModificationScriptRow)
                    modifScripts.AppendLine(requestItemScript.Script);

                if (requestItemScript is RequestItemValidationScriptRow && !(requestItemScript as RequestItemValidationScriptRow).ExecuteFirst)
                    valScripts.AppendLine(requestItemScript.Script);

            }

            // Appending after the loop places all modification scripts before the deferred
            // validation scripts, regardless of how they were interleaved in the input.
            allScripts.Append(modifScripts.ToString());
            allScripts.Append(valScripts.ToString());

            return allScripts.ToString();
        }

        #endregion


        #region RequestItemScriptRow handling

        /// <summary>
        /// Generates the different types of scripts (e.g. modification scripts,
        /// validation scripts) for this request item.
        /// The sql-statements of the templates are used to generates the scripts.
        /// Each template will create script.
        /// Use the the batch to replace batch-specific references while building the scripts
        /// from their statements.
        /// </summary>
        private RequestItemScriptRowCollection BuildRequestItemScripts(RequestItemRow requestItem, BatchRow pBatch)
        {
            // Deserializing first lets the builder read property values of the actual object when
            // it fills the templates; pBatch is null for previews.
            object theObject = GetObjectForRequestItem(requestItem);
            RequestItemScriptRowCollection scriptRows =
                RenderSqlStatementsForRequestItem(requestItem, theObject, pBatch);
            return scriptRows;
        }

        /// <summary>
        /// Gets the CLR type from metadata (SqlEntityId to AppEntityElement to its ObjectType
        /// string) instead of from the row, so it also works for rows read from the database, whose
        /// ObjectType is not populated. Type.GetType with throwOnError true throws when the stored
        /// type name cannot be resolved.
        /// </summary>
        internal object GetObjectForRequestItem(RequestItemRow requestItem)
        {
            SqlEntityRow sqlEntityRow =
                MetadataStaticLists.Instance.GetSqlEntityById(requestItem.SqlEntityId);
            // deserialize the xml content of the RequestItemRow
            return RequestObjectSerializer.DeserializeObject(
                Type.GetType(MetadataStaticLists.Instance.
                    GetAppEntityElementById(sqlEntityRow.AppEntityElementId).ObjectType, true), requestItem.Data);
        }

        /// <summary>
        /// Produces one script row per template of the item's SqlEntity, with all modification
        /// templates first and then all validation templates, each in metadata order. One builder
        /// instance serves every template of the item.
        /// </summary>
        private RequestItemScriptRowCollection RenderSqlStatementsForRequestItem(
            RequestItemRow requestItem, object o, BatchRow pBatch)
        {
            RequestItemScriptRowCollection requestItemScriptRows = new RequestItemScriptRowCollection();

            SqlEntityRow sqlEntityRow = MetadataStaticLists.Instance.GetSqlEntityById(requestItem.SqlEntityId);
            // The builder is created once per item and receives the deserialized object, the
            // SqlEntity id and the batch, which may be null.
            var requestItemScriptBuilder = new RequestItemScriptBuilder(o, sqlEntityRow.SqlEntityId, pBatch);

            // Create new RequestItemModificationScript for all modification templates
            // of the sql entity of the request item
            foreach (ModificationScriptTemplateRow modificationTemplateRow in
                MetadataStaticLists.Instance.GetModificationScriptTemplatesBySqlEntityId(sqlEntityRow.SqlEntityId))
            {
                // The four-argument overload is chosen, so this row is a
                // RequestItemModificationScriptRow.
                requestItemScriptRows.Add(
                    RenderSqlScript(requestItemScriptBuilder, requestItem.RequestItemId,
                    modificationTemplateRow.ModificationScriptTemplateId, modificationTemplateRow.SqlStatement));
            }

            // Create new RequestItemValidationScript for all validation templates
            // of the sql entity of the request item
            foreach (
                ValidationScriptTemplateRow validationTemplateRow in
                    MetadataStaticLists.Instance.
                        GetValidationScriptTemplatesBySqlEntityId(sqlEntityRow.SqlEntityId))
            {
                // The extra ExecuteFirst argument picks the validation overload, and the
                // template's flag is copied onto the row for later ordering.
                requestItemScriptRows.Add(
                    RenderSqlScript(requestItemScriptBuilder, requestItem.RequestItemId,
                    validationTemplateRow.ValidationScriptTemplateId, validationTemplateRow.SqlStatement,
                    validationTemplateRow.ExecuteFirst));
            }

            return requestItemScriptRows;
        }

        /// <summary>
        /// The item id is copied as it is; in preview rendering it is still 0, because those items
        /// have not been saved.
        /// </summary>
        private RequestItemModificationScriptRow RenderSqlScript(RequestItemScriptBuilder scriptBuilder,  
            int requestItemId,  int templateId, string sqlStatement)
        {
            var result = new RequestItemModificationScriptRow()
                             {
                                 RequestItemId = requestItemId,
                                 TemplateId = templateId,
                                 Script = scriptBuilder.RenderTemplate(sqlStatement, false)
                             };
            return result;
        }

        /// <summary>
        /// Identical to the modification overload except for the true flag given to RenderTemplate
        /// and the ExecuteFirst value.
        /// </summary>
        private RequestItemValidationScriptRow RenderSqlScript(RequestItemScriptBuilder scriptBuilder, 
            int requestItemId, int templateId, string sqlStatement, bool pExecuteFirst)
        {
            var result = new RequestItemValidationScriptRow()
            {
                RequestItemId = requestItemId,
                TemplateId = templateId,
                Script = scriptBuilder.RenderTemplate(sqlStatement, true),
                ExecuteFirst = pExecuteFirst
            }; 
            return result;
        }

        #endregion


        #region BatchRow handling

        /// <summary>
        /// Internal pass-through; batchId receives the id produced by the database.
        /// </summary>
        internal void BatchCreateInternal(out int batchId, string name, string note, DateTime? validFrom, DateTime? validTo)
        {
            BatchCreate(out batchId, name, note, validFrom, validTo);
        }

        /// <summary>
        /// Internal pass-through that overwrites name, note and validity dates of the batch.
        /// </summary>
        internal void BatchEditInternal(int batchId, string name, string note, DateTime? validFrom, DateTime? validTo)
        {
            BatchEdit(batchId, name, note, validFrom, validTo);
        }

        /// <summary>
        /// Reads the current status key through WorkflowManager and writes the new key only if the
        /// transition is permitted. A refused transition throws ApplicationException unless
        /// pOptional is true, in which case the status is left as it was. The switch then stamps
        /// the applied date for "APPLICATION_TEST_OK" and the propagated date for
        /// "APPLICATION_LIVE_OK".
        /// </summary>
        private void BatchSetStatusInternal(int batchId, string batchStatus, bool pOptional)
        {
            var batchStatusResult = WorkflowManager.GetBatchStatusByBatchId(batchId).Key;
            if (WorkflowManager.CanChangeBatchStatus(batchStatusResult, batchStatus))
                BatchSetStatus(batchId, batchStatus);
            else if (!pOptional)
                throw new ApplicationException(string.Format(SR.WorkflowManager_can_not_change_status_format, batchStatusResult, batchStatus));

            switch (batchStatus)
            {
                case "APPLICATION_TEST_OK":
                    // Uses the local current time as the application date.
                    SetBatchApplied(batchId, DateTime.Now);
                    break;
                case "APPLICATION_LIVE_OK":
                    SetBatchPropagated(batchId, DateTime.Now);
                    break;
            }
        }

        /// <summary>
        /// Set the BatchStatus of the Batch to LOCKED. This has the effect that the
        /// batch cannot be changed in any ways any longer and also that the scripts
        /// for this batch will be generated. 
        /// </summary>
        public void BatchLock(int batchId)
        {
            // render script templates to save scripts for all RequestItemRows in this Batch in DB
            RenderScriptTemplates(batchId);

            // If this fails, state remains at UNLOCKED
            BatchSetStatusInternal(batchId, "LOCKED", false);
        }

        /// <summary>
        /// Change the BatchStatus of a Batch to UNLOCKED. This has the effect that
        /// the batch can be modified.
        /// IMPORTANT: All generated scripts of this Batch will be deleted without any warning!
        /// </summary>
        /// <param name="batchId">the primary key of the batch to change the status</param>
        public void BatchUnlock(int batchId)
        {
            // The status change runs first and throws when the workflow refuses it, so scripts are
            // only deleted after a successful transition.
            BatchSetStatusInternal(batchId, "UNLOCKED", false);
            // If this fails, there is no way back, scripts are destroyed...
            BatchDeleteScripts(batchId);
        }

        /// <summary>
        /// Execute the scripts for the given batch. Depending in the execution type
        /// the effect will be either a validation, or an application of the given
        /// script. 
        /// </summary>
        public List<ExecutionResult> BatchExecuteSripts(int batchId, ExecutionType executionType, ConnectionType connectionType, bool ignoreWarnings, bool setStatusOptional)
        {
            // Derives the new batch status from the results. Any Error, or any Warning when
            // warnings are not ignored, selects the FAIL key for the execution and connection
            // type; otherwise the OK key is used. Example: Validation on Test with results Ok and
            // Warning gives VALIDATION_TEST_FAIL, or VALIDATION_TEST_OK when ignoreWarnings is
            // true.
            string batchStatus;
            try
            {
                //execute sqlscripts
                var listExecutionResult = BatchExecuteSriptsInternal(batchId, executionType, connectionType, ignoreWarnings);
                // For validation runs with errors this branch is not reached, because
                // ExecuteScripts already throws and the catch block sets the FAIL status.
                batchStatus = listExecutionResult.Any(result => result == ExecutionResult.Error || (!ignoreWarnings && result == ExecutionResult.Warning)) ? GetErrorBatchStatus(executionType, connectionType) : GetOKBatchStatus(executionType, connectionType);
                BatchSetStatusInternal(batchId, batchStatus, setStatusOptional);
                return listExecutionResult;
            }
            catch (Exception)
            {
                // On any exception the FAIL status is recorded before the exception is rethrown to
                // the caller.
                batchStatus = GetErrorBatchStatus(executionType, connectionType);
                BatchSetStatusInternal(batchId, batchStatus, setStatusOptional);
                throw;
            }
        }

        /// <summary>
        /// Any execution type other than Validation maps to an APPLICATION key, and any connection
        /// type other than Test maps to a LIVE key.
        /// </summary>
        private string GetErrorBatchStatus(ExecutionType executionType, ConnectionType connectionType)
        {
            if (executionType == ExecutionType.Validation)
                return connectionType == ConnectionType.Test ? "VALIDATION_TEST_FAIL" : "VALIDATION_LIVE_FAIL";

            return connectionType == ConnectionType.Test ? "APPLICATION_TEST_FAIL" : "APPLICATION_LIVE_FAIL";
        }

        /// <summary>
        /// Mirrors GetErrorBatchStatus with OK keys, using the same fallback to APPLICATION and
        /// LIVE.
        /// </summary>
        private string GetOKBatchStatus(ExecutionType executionType, ConnectionType connectionType)
        {
            if (executionType == ExecutionType.Validation)
                return connectionType == ConnectionType.Test ? "VALIDATION_TEST_OK" : "VALIDATION_LIVE_OK";

            return connectionType == ConnectionType.Test ? "APPLICATION_TEST_OK" : "APPLICATION_LIVE_OK";
        }

        /// <summary>
        /// The live flag passed on follows the requested connectionType even outside release mode.
        /// Example: a Test run in a non-release mode executes against the Live connection string,
        /// yet its validation results are saved with Live false.
        /// </summary>
        private List<ExecutionResult> BatchExecuteSriptsInternal(int batchId, ExecutionType executionType, ConnectionType connectionType, bool ignoreWarnings)
        {
            //Outside release mode use the live connection for all scripts
            string connectionString = RuntimeConfig.ApplicationRunMode == ApplicationRunModes.Release
                ? StaticLists.Instance.GetDbConnectionRowByType(connectionType)
                : StaticLists.Instance.GetDbConnectionRowByType(ConnectionType.Live);

            // Retrieve all scripts to execute. The scripts are ordered in right execution order.
            var scripts = BatchRetrieveScriptsOrdered(batchId, false);

            // Execute all scripts (validation / application) and interpret the results.
            return ExecuteScripts(scripts, executionType, connectionString, connectionType == ConnectionType.Live, ignoreWarnings);
        }

        /// <summary>
        /// Unlike batch execution, the connection string always follows the requested type,
        /// whatever the run mode.
        /// </summary>
        public void ExecuteCustomScript(string script, ExecutionType executionType, ConnectionType connectionType)
        {
            string connectionString = StaticLists.Instance.GetDbConnectionRowByType(connectionType);
            ExecuteCustomScript(script, executionType, connectionString);
        }

        /// <summary>
        /// With pAddGOs true each script is followed by a GO line for SQL tools that split on it;
        /// execution reads scripts with false, since GO is not a T-SQL statement. The stored order
        /// is already grouped, so the regrouping in BuildStringFromRequestItemScripts keeps it.
        /// </summary>
        public  virtual string BatchGetSripts(int batchId, bool pAddGOs, string name, string note)
        {

            // Retrieve all scripts to execute. The scripts are ordered in right execution order.
            var scripts = BatchRetrieveScriptsOrdered(batchId, pAddGOs);

            return BuildStringFromRequestItemScripts(scripts, name, note);
        }

        /// <summary>
        /// Collects one entry per stored item, so an object with both ORIGINAL and MODIFIED rows
        /// can appear twice. The cast throws InvalidCastException when a reference id is DBNull or
        /// not a Guid.
        /// </summary>
        public List<Guid> GetEntityElementIdsFromBatch(int batchId)
        {
            var entityIds = new List<Guid>();

            var requestList = RequestListByBatchId(batchId);
            foreach (var requestRow in requestList)
            {
                RequestItemRowCollection requestItemRowCollection =
                    RequestItemListByRequestId(requestRow.RequestId);
                foreach (var requestItem in requestItemRowCollection)
                {
                    entityIds.Add((Guid) requestItem.ReferenceEntityId);
                }
            }

            return entityIds;
        }

        #endregion


        #region DB Access Methods

        /// <summary>
        /// Only stores the connection string; no connection is opened until a method needs one.
        /// </summary>
        public SqlRequestDataProvider(string sqlConnectionString)
        {
            _sqlConnectionString = sqlConnectionString;
        }

        #region CreateInputParam helper method

        /// <summary>
        /// Creates an SqlParameter and sets the Direction to Input
        /// </summary>
        /// <param name="objValue">The related database accepted value</param>
        private SqlParameter CreateInputParam(string paramName, SqlDbType dbType, object objValue)
        {
            // Maps null to DBNull.Value. A null int? boxes to null, so it also becomes a database
            // NULL. Example: RequestId 0 is passed as (int?)null and reaches the procedure as
            // NULL.
            var param = new SqlParameter(paramName, dbType);
            if (objValue == null)
            {
                param.IsNullable = true;
                param.Value = DBNull.Value;
                return param;
            }
            param.Value = objValue;
            return param;
        }

        #endregion

        #region GetXmlNodeFromReader helper method

        /// <summary>
        /// Retrieves an XmlNode from the specified SqlDataReader by the specified column name.
        /// </summary>
        private XmlNode GetXmlNodeFromReader(SqlDataReader reader, string name)
        {
            // Parses the column into a fresh XmlDocument and returns its root element, which
            // belongs to that document. The column must not be NULL, because Value on a null
            // SqlXml throws.
            string xmlString = reader.GetSqlXml(reader.GetOrdinal(name)).Value;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlString);
            return doc.DocumentElement;
        }

        #endregion

        #region SqlConnectionHolder retrieval

        /// <summary>
        /// Every access asks SqlConnectionHelper for a holder anew, and callers dispose it through
        /// using once their work is done.
        /// </summary>
        private SqlConnectionHolder ConnectionHolder
        {
            get
            {
                return SqlConnectionHelper.GetConnection(_sqlConnectionString);
            }
        }

        /// <summary>
        /// Same as ConnectionHolder but for an explicit connection string, used for the target
        /// databases the scripts run against.
        /// </summary>
        private SqlConnectionHolder BuildConnectionHolder(string connectionString)
        {
            return SqlConnectionHelper.GetConnection(connectionString);
        }

        #endregion


        #region RequestRow database handling

        /// <summary>
        /// Upserts the request row through the procedure and writes the resulting id back into the
        /// row. It then deletes every stored item of that request and inserts the current items, so
        /// the item set is fully replaced on each save. The caller must supply an open connection
        /// and a transaction.
        /// </summary>
        private void RequestSave(SqlConnection connection, SqlTransaction transaction, RequestRow requestRow)
        {
            var cmd = new SqlCommand(
                "dbo.proc_Request_Save",
                connection, transaction);           
            
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(CreateInputParam("@RequestId", SqlDbType.Int,
                requestRow.RequestId != 0 ? requestRow.RequestId : (int?)null));
            cmd.Parameters.Add(CreateInputParam("@ChangeTypeId", SqlDbType.Int, requestRow.ChangeTypeId));
            cmd.Parameters.Add(CreateInputParam("@BatchId", SqlDbType.Int, requestRow.BatchId));
            cmd.Parameters.Add(CreateInputParam("@ReferenceEntityId", SqlDbType.UniqueIdentifier, requestRow.ReferenceEntityId));
            cmd.Parameters.Add(CreateInputParam("@DisplayName", SqlDbType.NVarChar, requestRow.DisplayName));
            cmd.Parameters.Add(CreateInputParam("@Note", SqlDbType.NVarChar, requestRow.Note));
            // Data must be set, because OuterXml is read from it without a null check.
            cmd.Parameters.Add(CreateInputParam("@Data", SqlDbType.Xml, requestRow.Data.OuterXml));
            cmd.Parameters.Add(CreateInputParam("@Order", SqlDbType.Int, requestRow.Order));
            cmd.Parameters.Add(CreateInputParam("@ValidFrom", SqlDbType.DateTime, requestRow.ValidFrom));
            cmd.Parameters.Add(CreateInputParam("@ValidTo", SqlDbType.DateTime, requestRow.ValidTo));
            cmd.Parameters.Add(CreateInputParam("@Flag", SqlDbType.Char, requestRow.Flag));
            // The audit user is UserIdentity.GetUserName, not the modified-user name that is
            // stamped onto the objects.
            cmd.Parameters.Add(CreateInputParam("@ModifiedUser", SqlDbType.NVarChar, UserIdentity.GetUserName()));

            cmd.Parameters.Add(CreateInputParam("@UserId", SqlDbType.Int, requestRow.UserId));

            cmd.Parameters.Add(CreateInputParam("@Type", SqlDbType.NVarChar, requestRow.Type));

            // InputOutput sends NULL for a new request and reads back the id the procedure
            // assigns.
            cmd.Parameters["@RequestId"].Direction = ParameterDirection.InputOutput;
            cmd.ExecuteNonQuery();
            requestRow.RequestId = (int)cmd.Parameters["@RequestId"].Value;

            // Runs for every saved request; for a request just created there are simply no items
            // to delete.
            if (requestRow.RequestId > 0)
            {
                // delete all existing request item rows from DB
                cmd = new SqlCommand("dbo.proc_RequestItem_DeleteByRequestId",
                    connection, transaction);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(CreateInputParam("@RequestId", SqlDbType.Int, requestRow.RequestId));
                cmd.ExecuteNonQuery();
            }

            // save all updated request item rows
            foreach (RequestItemRow requestItemRow in requestRow.RequestItems)
            {
                // One insert per item, in RequestItems order (tree items, then summary items),
                // each inside the caller's transaction.
                cmd = new SqlCommand(
                    "dbo.proc_RequestItem_Insert",
                    connection, transaction);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(CreateInputParam("@RequestId", SqlDbType.Int, requestRow.RequestId));
                cmd.Parameters.Add(CreateInputParam("@RequestItemId", SqlDbType.Int, requestItemRow.RequestItemId));
                cmd.Parameters.Add(CreateInputParam("@SqlEntityId", SqlDbType.Int, requestItemRow.SqlEntityId));
                cmd.Parameters.Add(CreateInputParam("@ReferenceEntityId", SqlDbType.UniqueIdentifier, requestItemRow.ReferenceEntityId));
                cmd.Parameters.Add(CreateInputParam("@Data", SqlDbType.Xml, requestItemRow.Data.OuterXml));
                cmd.Parameters.Add(CreateInputParam("@Order", SqlDbType.Int, requestItemRow.Order));
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Saves a RequestRow into database with all included RequestItemRow's.
        /// </summary>
        private void RequestSave(RequestRow request)
        {
            // Takes the static lock and uses one transaction; if any step throws, Commit is not
            // reached and disposing the transaction rolls back the request and its items together.
            lock (saveLock)
            {
                using (SqlConnectionHolder connectionHolder = ConnectionHolder)
                {
                    using (var transaction = connectionHolder.Connection.BeginTransaction())
                    {
                        // call the savecode with connection and transaction.
                        RequestSave(connectionHolder.Connection, transaction, request);
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Saves a List of RequestRow's into database at once
        /// </summary>
        private void RequestsSave(List<RequestRow> requestRows)
        {
            // All rows are written inside one lock and one transaction, and a failure in any row
            // discards every row of the list.
            lock (saveLock)
            {
                using (SqlConnectionHolder connectionHolder = ConnectionHolder)
                {
                    using (var transaction = connectionHolder.Connection.BeginTransaction())
                    {
                        foreach (RequestRow requestRow in requestRows)
                        {
                            // call the savecode with connection and transaction.
                            RequestSave(connectionHolder.Connection, transaction, requestRow);
                        }
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Loads a request from database by its primary key (requestId); if nothing
        /// is found, an ApplicationException is thrown.
        /// </summary>
        public Request RequestLoad(int requestId)
        {
            // Only the first result row is used; the request is rebuilt from the stored Data XML,
            // and BatchId is taken from its own column rather than from the XML.
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                var command = new SqlCommand("dbo.proc_Request_LoadRequest",
                    connectionHolder.Connection);

                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(CreateInputParam("@RequestId", SqlDbType.Int, requestId));

                var reader = command.ExecuteReader();

                if (reader.HasRows)
                {
                    if (reader.Read())
                    {
                        var dataNode = GetXmlNodeFromReader(reader, "Data");
                        var request = RequestObjectSerializer.DeserializeRequest(requestId, dataNode);
                        // The BatchId column holds int values, so the cast to int? succeeds;
                        // DBNull becomes null.
                        request.BatchId = reader["BatchId"] != DBNull.Value ? (int?)reader["BatchId"] : null;
                        return request;
                    }
                }
                // The specified request id does not exist in database
                throw new ApplicationException(string.Format("Request by id {0} does not found.", requestId));
            }
        }

        /// <summary>
        /// Deletes a request by its primary key (requestId) from database
        /// </summary>
        private void RequestDelete(int requestId)
        {
            // Removes the request through the procedure; no lock or transaction is taken on this
            // side.
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                var cmd = new SqlCommand("dbo.proc_Request_Delete",
                    connectionHolder.Connection);

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(CreateInputParam("@RequestId", SqlDbType.Int, requestId));
                cmd.ExecuteNonQuery();
            }
        }

        #endregion

        #region StaticListsRetrieve

        /// <summary>
        /// Reads two result sets: change types, then batch statuses. HasRows only reflects the
        /// first set, so an empty change-type set returns StaticLists(null, null) without reading
        /// batch statuses.
        /// </summary>
        public StaticLists StaticListsRetrieve()
        {
            const string cmdText = "dbo.proc_StaticList_List";

            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                var command = new SqlCommand(cmdText, connectionHolder.Connection);
                command.CommandType = CommandType.StoredProcedure;

                var reader = command.ExecuteReader();
                if (reader.HasRows)
                {
                    var changeTypes = PopulateChangeTypeList(reader);
                    // NextResult advances to the batch-status set and must be called even though
                    // the change-type loop has consumed all rows.
                    reader.NextResult();
                    var batchStatuses = PopulateBatchStatusList(reader);

                    return new StaticLists(changeTypes, batchStatuses);
                }
                return new StaticLists(null, null);
            }
        }

        #endregion 

        #region Request Lists

        /// <summary>
        /// Get list of all requests of a given batch or an empty list if nothing found
        /// </summary>
        public List<RequestRow> RequestListByBatchId(int batchId)
        {
            // An empty result gives an empty list rather than null, so callers can iterate
            // directly.
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                var command = new SqlCommand(
                        "dbo.proc_Request_ListByBatchId", connectionHolder.Connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(CreateInputParam("@BatchId", SqlDbType.Int, batchId));
                var reader = command.ExecuteReader();

                if (reader.HasRows)
                {
                    return PopulateRequestList(reader);
                }
                return new List<RequestRow>();
            }
        }

        /// <summary>
        /// Get RequestItem by RequestId
        /// </summary>
        private RequestItemRowCollection RequestItemListByRequestId(int requestId)
        {
            // Items read here carry ids, order, change type and Data, but no ObjectType or
            // DataVersion, which is why GetObjectForRequestItem resolves the type from metadata.
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                var command = new SqlCommand(
                "dbo.proc_RequestItem_ListByBatchId", connectionHolder.Connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(CreateInputParam("@RequestId", SqlDbType.Int, requestId));
                var reader = command.ExecuteReader();

                if (reader.HasRows)
                {
                    return PopulateRequestItemList(reader);
                }
                return new RequestItemRowCollection();
            }
        }

        /// <summary>
        /// Same row mapping as the request-id lookup, filtered by AppEntityElement; an empty result
        /// gives an empty collection.
        /// </summary>
        public RequestItemRowCollection RequestItemListByAppEntityElementId(int appEntityElementId)
        {
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                var command = new SqlCommand(
                "dbo.proc_RequestItem_ListByAppEntityElementId", connectionHolder.Connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(CreateInputParam("@AppEntityElementId", SqlDbType.Int, appEntityElementId));
                var reader = command.ExecuteReader();

                if (reader.HasRows)
                {
                    return PopulateRequestItemList(reader);
                }
                return new RequestItemRowCollection();
            }

        }

        #endregion 

        #region MetadataStaticListsRetrieve

        /// <summary>
        /// Returns metadata static lists
        /// </summary>
        public MetadataStaticLists MetadataStaticListsRetrieve()
        {
            // Reads five result sets in a fixed order, which must match the procedure:
            // AppEntityElements, SqlEntities, parameter mappings, modification templates and
            // validation templates. Each populator tolerates an empty set, and NextResult is
            // called between them regardless.
            const string cmdText = "dbo.proc_StaticLists_RequestStaticLists";

            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                var command = new SqlCommand(cmdText, connectionHolder.Connection);
                command.CommandType = CommandType.StoredProcedure;

                SqlDataReader reader = command.ExecuteReader();
                var appEntityElements = PopulateAppEntityElementList(reader);
                reader.NextResult();

                var sqlEntities = PopulateSqlEntityList(reader);
                reader.NextResult();

                var sqlEntityParamMappings = PopulateSqlEntityParamMappingList(reader);
                reader.NextResult();

                var modificationScriptTemplates = PopulateModificationScriptTemplateList(reader);
                reader.NextResult();

                var validationScriptTemplates = PopulateValidationScriptTemplateList(reader);

                return new MetadataStaticLists(appEntityElements, sqlEntities, sqlEntityParamMappings,
                                               modificationScriptTemplates, validationScriptTemplates);
            }
        }

        #endregion  

        #region ReqStaticListsRetrieve

        /// <summary>
        /// Returns list of request containers
        /// </summary>
        public RequestStaticLists ReqStaticListsRetrieve(bool pIsTest)
        {
            // Two result sets, batches then requests; @IsTest is passed to the procedure as a bit
            // to select the data set.
            const string cmdText = "dbo.proc_StaticLists_RequestObjectContainerLists";

            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                var command = new SqlCommand(cmdText, connectionHolder.Connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(CreateInputParam("@IsTest", SqlDbType.Bit, pIsTest));

                SqlDataReader reader = command.ExecuteReader();
                var batches = PopulateBatchList(reader);
                reader.NextResult();

                var requests = PopulateRequestList(reader);

                return new RequestStaticLists(batches, requests);
            }
        }

        #endregion

        #region RequestItemSaveScripts

        /// <summary>
        /// Saves all request item scripts to database
        /// </summary>
        private void RequestItemSaveScripts(RequestItemScriptRowCollection requestItemScripts)
        {
            // Saves every rendered script in one transaction without the save lock. Each row is
            // routed by its runtime type, and rows of any other script type are ignored.
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                using (var transaction = connectionHolder.Connection.BeginTransaction())
                {
                    foreach (var requestItemScript in requestItemScripts)
                    {
                        if (requestItemScript is RequestItemModificationScriptRow)
                        {
                            SaveRequestItemModificationScript(
                                (RequestItemModificationScriptRow)requestItemScript,
                                connectionHolder.Connection, transaction);
                        }
                        if (requestItemScript is RequestItemValidationScriptRow)
                        {
                            SaveRequestItemValidationScript(
                                (RequestItemValidationScriptRow)requestItemScript,
                                connectionHolder.Connection, transaction);
                        }
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Used only from internal, called from RequestItemSaveScripts
        /// </summary>
        private void SaveRequestItemModificationScript(RequestItemModificationScriptRow requestItemScript,
            SqlConnection conn, SqlTransaction transaction)
        {
            // The script id is sent as it is; rows fresh from rendering still hold their default
            // id.
            const string cmdText =
                "dbo.proc_RequestItemModificationScript_Save";
            var cmd = new SqlCommand(cmdText, conn, transaction);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(CreateInputParam("@RequestItemModificationScriptId", SqlDbType.Int, requestItemScript.RequestItemModificationScriptId));
            cmd.Parameters.Add(CreateInputParam("@RequestItemId", SqlDbType.Int, requestItemScript.RequestItemId));
            cmd.Parameters.Add(CreateInputParam("@TemplateId", SqlDbType.Int, requestItemScript.TemplateId));
            cmd.Parameters.Add(CreateInputParam("@Script", SqlDbType.NVarChar, requestItemScript.Script));
            cmd.Parameters.Add(CreateInputParam("@ModifiedUser", SqlDbType.NVarChar, UserIdentity.GetUserName()));
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Used only from internal, called from RequestItemSaveScripts
        /// </summary>
        private void SaveRequestItemValidationScript(RequestItemValidationScriptRow requestItemScript,
            SqlConnection conn, SqlTransaction transaction)
        {
            // Same pattern as the modification save, writing to the validation-script procedure.
            const string cmdText = "dbo.proc_RequestItemValidationScript_Save";
            var cmd = new SqlCommand(cmdText, conn, transaction);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(CreateInputParam("@RequestItemValidationScriptId", SqlDbType.Int, requestItemScript.RequestItemValidationScriptId));
            cmd.Parameters.Add(CreateInputParam("@RequestItemId", SqlDbType.Int, requestItemScript.RequestItemId));
            cmd.Parameters.Add(CreateInputParam("@TemplateId", SqlDbType.Int, requestItemScript.TemplateId));
            cmd.Parameters.Add(CreateInputParam("@Script", SqlDbType.NVarChar, requestItemScript.Script));
            cmd.Parameters.Add(CreateInputParam("@ModifiedUser", SqlDbType.NVarChar, UserIdentity.GetUserName()));
            cmd.ExecuteNonQuery();
        }

        #endregion

        #region PopulateXXXList methods

        /// <summary>
        /// Ordinals are resolved once before the loop, so each row is read by index instead of by
        /// column name. Name and Key are read with GetString, so NULL in those columns throws.
        /// </summary>
        private List<ChangeTypeRow> PopulateChangeTypeList(SqlDataReader reader)
        {
            var changeTypeList = new List<ChangeTypeRow>();
            if (reader.HasRows)
            {
                int changeTypeIdOrdinal = reader.GetOrdinal("ChangeTypeId");
                int nameOrdinal = reader.GetOrdinal("Name");
                int keyOrdinal = reader.GetOrdinal("Key");

                while (reader.Read())
                {
                    ChangeTypeRow changeTypeRow = new ChangeTypeRow();
                    changeTypeRow.ChangeTypeId = reader.GetInt32(changeTypeIdOrdinal);
                    changeTypeRow.Name = reader.GetString(nameOrdinal);
                    changeTypeRow.Key = reader.GetString(keyOrdinal);
                    changeTypeList.Add(changeTypeRow);
                }
            }
            return changeTypeList;
        }

        /// <summary>
        /// Description is read with GetString, so unlike the template populators a NULL description
        /// throws here.
        /// </summary>
        private List<BatchStatusRow> PopulateBatchStatusList(SqlDataReader reader)
        {
            var batchStatusList = new List<BatchStatusRow>();
            if (reader.HasRows)
            {
                int batchStatusIdOrdinal = reader.GetOrdinal("BatchStatusId");
                int nameOrdinal = reader.GetOrdinal("Name");
                int keyOrdinal = reader.GetOrdinal("Key");
                int descriptionOrdinal = reader.GetOrdinal("Description");

                while (reader.Read())
                {
                    BatchStatusRow batchStatusRow = new BatchStatusRow();
                    batchStatusRow.BatchStatusId = reader.GetInt32(batchStatusIdOrdinal);
                    batchStatusRow.Name = reader.GetString(nameOrdinal);
                    batchStatusRow.Key = reader.GetString(keyOrdinal);
                    batchStatusRow.Description = reader.GetString(descriptionOrdinal);
                    batchStatusList.Add(batchStatusRow);
                }
            }
            return batchStatusList;
        }

        /// <summary>
        /// Reads the mapping between application names and SQL names and types per SqlEntity; every
        /// text column is expected to be non-null.
        /// </summary>
        private List<SqlEntityParamMappingRow> PopulateSqlEntityParamMappingList(SqlDataReader reader)
        {
            var sqlEntityParamMappingList = new List<SqlEntityParamMappingRow>();
            if (reader.HasRows)
            {
                int sqlEntityParamMappingIdOrdinal = reader.GetOrdinal("SqlEntityParamMappingId");
                int sqlEntityIdOrdinal = reader.GetOrdinal("SqlEntityId");
                int appNameOrdinal = reader.GetOrdinal("AppName");
                int sqlNameOrdinal = reader.GetOrdinal("SqlName");
                int sqlTypeOrdinal = reader.GetOrdinal("SqlType");

                while (reader.Read())
                {
                    SqlEntityParamMappingRow sqlEntityParamMappingRow = new SqlEntityParamMappingRow();
                    sqlEntityParamMappingRow.SqlEntityParamMappingId = reader.GetInt32(sqlEntityParamMappingIdOrdinal);
                    sqlEntityParamMappingRow.SqlEntityId = reader.GetInt32(sqlEntityIdOrdinal);
                    sqlEntityParamMappingRow.AppName = reader.GetString(appNameOrdinal);
                    sqlEntityParamMappingRow.SqlName = reader.GetString(sqlNameOrdinal);
                    sqlEntityParamMappingRow.SqlType = reader.GetString(sqlTypeOrdinal);
                    sqlEntityParamMappingList.Add(sqlEntityParamMappingRow);
                }
            }
            return sqlEntityParamMappingList;
        }

        /// <summary>
        /// ObjectType is the type-name string later given to Type.GetType, and Order is the value
        /// item rows and preview scripts are sorted by.
        /// </summary>
        private List<AppEntityElementRow> PopulateAppEntityElementList(SqlDataReader reader)
        {
            var appEntityElementList = new List<AppEntityElementRow>();
            if (reader.HasRows)
            {
                int appEntityElementIdOrdinal = reader.GetOrdinal("AppEntityElementId");
                int nameOrdinal = reader.GetOrdinal("Name");
                int objectTypeOrdinal = reader.GetOrdinal("ObjectType");
                int orderOrdinal = reader.GetOrdinal("Order");

                while (reader.Read())
                {
                    AppEntityElementRow appEntityElementRow = new AppEntityElementRow();
                    appEntityElementRow.AppEntityElementId = reader.GetInt32(appEntityElementIdOrdinal);
                    appEntityElementRow.Name = reader.GetString(nameOrdinal);
                    appEntityElementRow.ObjectType = reader.GetString(objectTypeOrdinal);
                    appEntityElementRow.Order = reader.GetInt32(orderOrdinal);
                    appEntityElementList.Add(appEntityElementRow);
                }
            }
            return appEntityElementList;
        }

        /// <summary>
        /// DataVersion holds the text matched against "ORIGINAL" or "MODIFIED" when an item picks
        /// its SqlEntity.
        /// </summary>
        private List<SqlEntityRow> PopulateSqlEntityList(SqlDataReader reader)
        {
            var sqlEntityList = new List<SqlEntityRow>();
            if (reader.HasRows)
            {
                int sqlEntityIdOrdinal = reader.GetOrdinal("SqlEntityId");
                int appEntityElementIdOrdinal = reader.GetOrdinal("AppEntityElementId");
                int changeTypeIdOrdinal = reader.GetOrdinal("ChangeTypeId");
                int dataVersionOrdinal = reader.GetOrdinal("DataVersion");

                while (reader.Read())
                {
                    SqlEntityRow sqlEntityRow = new SqlEntityRow();
                    sqlEntityRow.SqlEntityId = reader.GetInt32(sqlEntityIdOrdinal);
                    sqlEntityRow.AppEntityElementId = reader.GetInt32(appEntityElementIdOrdinal);
                    sqlEntityRow.ChangeTypeId = reader.GetInt32(changeTypeIdOrdinal);
                    sqlEntityRow.DataVersion = reader.GetString(dataVersionOrdinal);
                    sqlEntityList.Add(sqlEntityRow);
                }
            }
            return sqlEntityList;
        }

        /// <summary>
        /// Description is the only nullable column here; SqlStatement is the template text passed
        /// to RequestItemScriptBuilder.RenderTemplate.
        /// </summary>
        private List<ModificationScriptTemplateRow> PopulateModificationScriptTemplateList(SqlDataReader reader)
        {
            var modificationScriptTemplateList = new List<ModificationScriptTemplateRow>();
            if (reader.HasRows)
            {
                int modificationScriptTemplateIdOrdinal = reader.GetOrdinal("ModificationScriptTemplateId");
                int sqlEntityIdOrdinal = reader.GetOrdinal("SqlEntityId");
                int changeTypeIdOrdinal = reader.GetOrdinal("ChangeTypeId");
                int nameOrdinal = reader.GetOrdinal("Name");
                int descriptionOrdinal = reader.GetOrdinal("Description");
                int sqlStatementOrdinal = reader.GetOrdinal("SqlStatement");

                while (reader.Read())
                {
                    ModificationScriptTemplateRow modificationScriptTemplateRow = new ModificationScriptTemplateRow();
                    modificationScriptTemplateRow.ModificationScriptTemplateId = reader.GetInt32(modificationScriptTemplateIdOrdinal);
                    modificationScriptTemplateRow.SqlEntityId = reader.GetInt32(sqlEntityIdOrdinal);
                    modificationScriptTemplateRow.ChangeTypeId = reader.GetInt32(changeTypeIdOrdinal);
                    modificationScriptTemplateRow.Name = reader.GetString(nameOrdinal);
                    modificationScriptTemplateRow.Description = reader[descriptionOrdinal] == DBNull.Value
                                                                    ? null
                                                                    : reader.GetString(descriptionOrdinal);
                    modificationScriptTemplateRow.SqlStatement = reader.GetString(sqlStatementOrdinal);
                    modificationScriptTemplateList.Add(modificationScriptTemplateRow);
                }
            }
            return modificationScriptTemplateList;
        }

        /// <summary>
        /// Severity is later compared with "ERROR", ignoring case, to decide between Error and
        /// Warning, and ExecuteFirst controls whether a validation script runs before the
        /// modification scripts.
        /// </summary>
        private List<ValidationScriptTemplateRow> PopulateValidationScriptTemplateList(SqlDataReader reader)
        {
            var validationScriptTemplateList = new List<ValidationScriptTemplateRow>();
            if (reader.HasRows)
            {
                int validationScriptTemplateIdOrdinal = reader.GetOrdinal("ValidationScriptTemplateId");
                int sqlEntityIdOrdinal = reader.GetOrdinal("SqlEntityId");
                int changeTypeIdOrdinal = reader.GetOrdinal("ChangeTypeId");
                int nameOrdinal = reader.GetOrdinal("Name");
                int descriptionOrdinal = reader.GetOrdinal("Description");
                int sqlStatementOrdinal = reader.GetOrdinal("SqlStatement");
                int resultTextOkOrdinal = reader.GetOrdinal("ResultTextOk");
                int resultTextFailOrdinal = reader.GetOrdinal("ResultTextFail");
                int severityOrdinal = reader.GetOrdinal("Severity");
                int executeFirstOrdinal = reader.GetOrdinal("ExecuteFirst");

                while (reader.Read())
                {
                    ValidationScriptTemplateRow validationScriptTemplateRow = new ValidationScriptTemplateRow();
                    validationScriptTemplateRow.ValidationScriptTemplateId = reader.GetInt32(validationScriptTemplateIdOrdinal);
                    validationScriptTemplateRow.SqlEntityId = reader.GetInt32(sqlEntityIdOrdinal);
                    validationScriptTemplateRow.ChangeTypeId = reader.GetInt32(changeTypeIdOrdinal);
                    validationScriptTemplateRow.Name = reader.GetString(nameOrdinal);
                    validationScriptTemplateRow.Description = reader[descriptionOrdinal] == DBNull.Value
                                                                    ? null
                                                                    : reader.GetString(descriptionOrdinal);
                    validationScriptTemplateRow.SqlStatement = reader.GetString(sqlStatementOrdinal);
                    validationScriptTemplateRow.ResultTextOk = reader.GetString(resultTextOkOrdinal);
                    validationScriptTemplateRow.ResultTextFail = reader.GetString(resultTextFailOrdinal);
                    validationScriptTemplateRow.Severity = reader.GetString(severityOrdinal);
                    validationScriptTemplateRow.ExecuteFirst = reader.GetBoolean(executeFirstOrdinal);
                    validationScriptTemplateList.Add(validationScriptTemplateRow);
                }
            }
            return validationScriptTemplateList;
        }

        /// <summary>
        /// Maps every column of a request row. Flag keeps only the first character of the stored
        /// text, and the "User" column fills UserId; BatchId, Note, User and Type may be NULL.
        /// </summary>
        private List<RequestRow> PopulateRequestList(SqlDataReader reader)
        {
            var requestList = new List<RequestRow>();
            if (reader.HasRows)
            {
                int requestIdOrdinal = reader.GetOrdinal("RequestId");
                int changeTypeIdOrdinal = reader.GetOrdinal("ChangeTypeId");
                int batchIdOrdinal = reader.GetOrdinal("BatchId");
                int referenceEntityIdOrdinal = reader.GetOrdinal("ReferenceEntityId");
                int displayNameOrdinal = reader.GetOrdinal("DisplayName");
                int createDateOrdinal = reader.GetOrdinal("CreateDate");
                int noteOrdinal = reader.GetOrdinal("Note");
                int orderOrdinal = reader.GetOrdinal("Order");
                int validFromOrdinal = reader.GetOrdinal("ValidFrom");
                int validToOrdinal = reader.GetOrdinal("ValidTo");
                int addDateOrdinal = reader.GetOrdinal("AddDate");
                int addUserOrdinal = reader.GetOrdinal("AddUser");
                int changeDateOrdinal = reader.GetOrdinal("ChangeDate");
                int changeUserOrdinal = reader.GetOrdinal("ChangeUser");
                int flagOrdinal = reader.GetOrdinal("Flag");

                int userOrdinal = reader.GetOrdinal("User");
                int typeOrdinal = reader.GetOrdinal("Type");

                while (reader.Read())
                {
                    var requestRow = new RequestRow();
                    requestRow.RequestId = reader.GetInt32(requestIdOrdinal);
                    requestRow.ChangeTypeId = reader.GetInt32(changeTypeIdOrdinal);
                    requestRow.BatchId = reader[batchIdOrdinal] != DBNull.Value ? reader.GetInt32(batchIdOrdinal) : null;
                    requestRow.ReferenceEntityId = reader[referenceEntityIdOrdinal];
                    requestRow.DisplayName = reader.GetString(displayNameOrdinal);
                    requestRow.CreateDate = reader.GetDateTime(createDateOrdinal);
                    requestRow.Note = reader[noteOrdinal] == DBNull.Value ? null : reader.GetString(noteOrdinal);
                    requestRow.Data = GetXmlNodeFromReader(reader, "Data");
                    requestRow.Order = reader.GetInt32(orderOrdinal);
                    requestRow.ValidFrom = reader.GetDateTime(validFromOrdinal);
                    requestRow.ValidTo = reader.GetDateTime(validToOrdinal);
                    requestRow.AddDate = reader.GetDateTime(addDateOrdinal);
                    requestRow.AddUser = reader.GetString(addUserOrdinal);
                    requestRow.ChangeDate = reader.GetDateTime(changeDateOrdinal);
                    requestRow.ChangeUser = reader.GetString(changeUserOrdinal);
                    requestRow.Flag = reader.GetString(flagOrdinal)[0];

                    requestRow.UserId = reader[userOrdinal] != DBNull.Value ? reader.GetInt32(userOrdinal) : null;
                    requestRow.Type = reader[typeOrdinal] == DBNull.Value ? null : reader.GetString(typeOrdinal);

                    requestList.Add(requestRow);
                }
            }
            return requestList;
        }

        /// <summary>
        /// ObjectType and DataVersion are left unset on these rows, since the result set supplies
        /// neither.
        /// </summary>
        private RequestItemRowCollection PopulateRequestItemList(SqlDataReader reader)
        {
            RequestItemRowCollection requestItemRows = new RequestItemRowCollection();
            if (reader.HasRows)
            {
                int requestItemIdOrdinal = reader.GetOrdinal("RequestItemId");
                int requestIdOrdinal = reader.GetOrdinal("RequestId");
                int sqlEntityIdOrdinal = reader.GetOrdinal("SqlEntityId");
                int referenceEntityIdOrdinal = reader.GetOrdinal("ReferenceEntityId");
                int orderOrdinal = reader.GetOrdinal("Order");
                int changeTypeIdOrdinal = reader.GetOrdinal("ChangeTypeId");

                while (reader.Read())
                {
                    RequestItemRow requestItemRow = new RequestItemRow();
                    requestItemRow.RequestItemId = reader.GetInt32(requestItemIdOrdinal);
                    requestItemRow.RequestId = reader.GetInt32(requestIdOrdinal);
                    requestItemRow.SqlEntityId = reader.GetInt32(sqlEntityIdOrdinal);
                    requestItemRow.ReferenceEntityId = reader[referenceEntityIdOrdinal];
                    requestItemRow.Data = GetXmlNodeFromReader(reader, "Data");
                    requestItemRow.Order = reader.GetInt32(orderOrdinal);
                    requestItemRow.ChangeTypeId = reader.GetInt32(changeTypeIdOrdinal);
                    requestItemRows.Add(requestItemRow);
                }
            }
            return requestItemRows;
        }

        /// <summary>
        /// Modification scripts carry only ids, template id and script text; every column must be
        /// non-null.
        /// </summary>
        private RequestItemScriptRowCollection PopulateRequestItemModificationScriptList(SqlDataReader reader)
        {
            var requestItemScriptRows = new RequestItemScriptRowCollection();
            if (reader.HasRows)
            {
                int requestItemModificationScriptIdOrdinal = reader.GetOrdinal("RequestItemModificationScriptId");
                int requestItemIdOrdinal = reader.GetOrdinal("RequestItemId");
                int templateIdOrdinal = reader.GetOrdinal("TemplateId");
                int scriptOrdinal = reader.GetOrdinal("Script");

                while (reader.Read())
                {
                    var requestItemScript = new RequestItemModificationScriptRow();
                    requestItemScript.RequestItemModificationScriptId = reader.GetInt32(requestItemModificationScriptIdOrdinal);
                    requestItemScript.RequestItemId = reader.GetInt32(requestItemIdOrdinal);
                    requestItemScript.TemplateId = reader.GetInt32(templateIdOrdinal);
                    requestItemScript.Script = reader.GetString(scriptOrdinal);
                    requestItemScriptRows.Add(requestItemScript);
                }
            }
            return requestItemScriptRows;
        }

        /// <summary>
        /// A NULL Result stays null, and a NULL ExecuteFirst counts as false, so such scripts run
        /// after the modification scripts.
        /// </summary>
        private RequestItemScriptRowCollection PopulateRequestItemValidationScriptList(SqlDataReader reader)
        {
            var requestItemScriptRows = new RequestItemScriptRowCollection();
            if (reader.HasRows)
            {
                int requestItemValidationScriptIdOrdinal = reader.GetOrdinal("RequestItemValidationScriptId");
                int requestItemIdOrdinal = reader.GetOrdinal("RequestItemId");
                int templateIdOrdinal = reader.GetOrdinal("TemplateId");
                int scriptOrdinal = reader.GetOrdinal("Script");
                int resultOrdinal = reader.GetOrdinal("Result");
                int executeFirstOrdinal = reader.GetOrdinal("ExecuteFirst");

                while (reader.Read())
                {
                    var requestItemScript = new RequestItemValidationScriptRow();
                    requestItemScript.RequestItemValidationScriptId = reader.GetInt32(requestItemValidationScriptIdOrdinal);
                    requestItemScript.RequestItemId = reader.GetInt32(requestItemIdOrdinal);
                    requestItemScript.TemplateId = reader.GetInt32(templateIdOrdinal);
                    requestItemScript.Script = reader.GetString(scriptOrdinal);
                    requestItemScript.Result = reader[resultOrdinal] == DBNull.Value
                                                   ? null
                                                   : reader.GetString(resultOrdinal);
                    requestItemScript.ExecuteFirst = reader[executeFirstOrdinal] != DBNull.Value && reader.GetBoolean(executeFirstOrdinal);
                    requestItemScriptRows.Add(requestItemScript);
                }
            }
            return requestItemScriptRows;
        }

        /// <summary>
        /// Note, ValidFrom and ValidTo are nullable; Flag keeps the first character of its column.
        /// </summary>
        private List<BatchRow> PopulateBatchList(SqlDataReader reader)
        {
            var batchRows = new List<BatchRow>();
            if (reader.HasRows)
            {
                int batchIdOrdinal = reader.GetOrdinal("BatchId");
                int batchStatusIdOrdinal = reader.GetOrdinal("BatchStatusId");
                int nameOrdinal = reader.GetOrdinal("Name");
                int noteOrdinal = reader.GetOrdinal("Note");
                int addDateOrdinal = reader.GetOrdinal("AddDate");
                int addUserOrdinal = reader.GetOrdinal("AddUser");
                int changeDateOrdinal = reader.GetOrdinal("ChangeDate");
                int changeUserOrdinal = reader.GetOrdinal("ChangeUser");
                int validFromOrdinal = reader.GetOrdinal("ValidFrom");
                int validToOrdinal = reader.GetOrdinal("ValidTo");
                int flagOrdinal = reader.GetOrdinal("Flag");

                while (reader.Read())
                {
                    var batchRow = new BatchRow();
                    batchRow.BatchId = reader.GetInt32(batchIdOrdinal);
                    batchRow.BatchStatusId = reader.GetInt32(batchStatusIdOrdinal);
                    batchRow.Name = reader.GetString(nameOrdinal);
                    batchRow.Note = reader[noteOrdinal] == DBNull.Value ? null : reader.GetString(noteOrdinal);
                    batchRow.AddDate = reader.GetDateTime(addDateOrdinal);
                    batchRow.AddUser = reader.GetString(addUserOrdinal);
                    batchRow.ChangeDate = reader.GetDateTime(changeDateOrdinal);
                    batchRow.ChangeUser = reader.GetString(changeUserOrdinal);
                    // Reads the column by name for the null test and by ordinal for the value;
                    // both refer to the same column.
                    batchRow.ValidFrom = reader["ValidFrom"] != DBNull.Value
                                             ? reader.GetDateTime(validFromOrdinal)
                                             : null;
                    batchRow.ValidTo = reader["ValidTo"] != DBNull.Value
                                           ? reader.GetDateTime(validToOrdinal)
                                           : null;
                    batchRow.Flag = reader.GetString(flagOrdinal)[0];
                    batchRows.Add(batchRow);
                }
            }
            return batchRows;
        }

        #endregion

        #region RequestRowFindById method

        /// <summary>
        /// Reads a RequestRow from database by its primary key; returns null if not found.
        /// </summary>
        public RequestRow RequestRowFindById(int requestId)
        {
            // Only one row is read, so ordinals are looked up per column. Returns null when the id
            // is absent. The Type column is not read; BuildRequestRowFromRequest sets Type
            // afterwards in every case.
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                var command = new SqlCommand(
                    "dbo.proc_Request_FindById", connectionHolder.Connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(CreateInputParam("@RequestId", SqlDbType.Int, requestId));
                var reader = command.ExecuteReader();

                if (reader.HasRows && reader.Read())
                {
                    var requestRow = new RequestRow();
                    requestRow.RequestId = reader.GetInt32(reader.GetOrdinal("RequestId"));
                    requestRow.ChangeTypeId = reader.GetInt32(reader.GetOrdinal("ChangeTypeId"));
                    requestRow.BatchId = reader["BatchId"] != DBNull.Value ? reader.GetInt32(reader.GetOrdinal("BatchId")) : null;
                    requestRow.ReferenceEntityId = reader["ReferenceEntityId"];
                    requestRow.DisplayName = reader.GetString(reader.GetOrdinal("DisplayName"));
                    requestRow.CreateDate = reader.GetDateTime(reader.GetOrdinal("CreateDate"));
                    requestRow.Note = reader["Note"] == DBNull.Value ? null : reader.GetString(reader.GetOrdinal("Note"));
                    requestRow.Data = GetXmlNodeFromReader(reader, "Data");
                    requestRow.Order = reader.GetInt32(reader.GetOrdinal("Order"));
                    requestRow.ValidFrom = reader.GetDateTime(reader.GetOrdinal("ValidFrom"));
                    requestRow.ValidTo = reader.GetDateTime(reader.GetOrdinal("ValidTo"));
                    requestRow.AddDate = reader.GetDateTime(reader.GetOrdinal("AddDate"));
                    requestRow.AddUser = reader.GetString(reader.GetOrdinal("AddUser"));
                    requestRow.ChangeDate = reader.GetDateTime(reader.GetOrdinal("ChangeDate"));
                    requestRow.ChangeUser = reader.GetString(reader.GetOrdinal("ChangeUser"));
                    requestRow.Flag = reader.GetString(reader.GetOrdinal("Flag"))[0];

                    requestRow.UserId = reader["User"] != DBNull.Value ? reader.GetInt32(reader.GetOrdinal("User")) : null;

                    return requestRow;
                }

                return null;
            }
        }

        #endregion

        #region BatchRowFindById
        /// <summary>
        /// Returns null when the batch does not exist; RenderScriptTemplates passes the result to
        /// the script builder as it is.
        /// </summary>
        public BatchRow BatchRowFindById(int batchId)
        {
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                using (var command = new SqlCommand("dbo.proc_Batch_FindById", connectionHolder.Connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(CreateInputParam("@BatchId", SqlDbType.Int, batchId));
                    var reader = command.ExecuteReader();

                    if (reader.HasRows && reader.Read())
                    {
                        var batchRow = new BatchRow();
                        batchRow.BatchId = reader.GetInt32(reader.GetOrdinal("BatchId"));
                        batchRow.BatchStatusId = reader.GetInt32(reader.GetOrdinal("BatchStatusId"));
                        batchRow.Name = reader.GetString(reader.GetOrdinal("Name"));
                        batchRow.Note = reader["Note"] == DBNull.Value ? null : reader.GetString(reader.GetOrdinal("Note"));
                        batchRow.AddDate = reader.GetDateTime(reader.GetOrdinal("AddDate"));
                        batchRow.AddUser = reader.GetString(reader.GetOrdinal("AddUser"));
                        batchRow.ChangeDate = reader.GetDateTime(reader.GetOrdinal("ChangeDate"));
                        batchRow.ChangeUser = reader.GetString(reader.GetOrdinal("ChangeUser"));
                        batchRow.ValidFrom = reader["ValidFrom"] != DBNull.Value ? reader.GetDateTime(reader.GetOrdinal("ValidFrom")) : null;
                        batchRow.ValidTo = reader["ValidTo"] != DBNull.Value ? reader.GetDateTime(reader.GetOrdinal("ValidTo")) : null;
                        batchRow.Flag = reader.GetString(reader.GetOrdinal("Flag"))[0];

                        return batchRow;
                    }

                    return null;
                }
            }
            
        }
        #endregion

        #region BatchSetStatus
        /// <summary>
        /// Sets a new batch state to the Batch
        /// </summary>
        /// <param name="batchId">the primary key of the batch to change the status</param>
        /// <param name="batchStatus">the key of the new Batch status</param>
        private void BatchSetStatus(int batchId, string batchStatus)
        {
            // The status is sent as its key string (for example "LOCKED"), and the procedure
            // resolves it; the caller is expected to have checked the workflow.
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                using (var command = new SqlCommand("dbo.proc_Batch_SetStatus", connectionHolder.Connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(CreateInputParam("@BatchId", SqlDbType.Int, batchId));
                    command.Parameters.Add(CreateInputParam("@BatchStatus", SqlDbType.NVarChar, batchStatus));
                    command.Parameters.Add(CreateInputParam("@ModifiedUser", SqlDbType.NVarChar, UserIdentity.GetUserName()));
                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion

        #region BatchCreate, BatchEdit methods, BatchDelete

        private void BatchCreate(out int batchId, string name, string note, DateTime? validFrom, DateTime? validTo)
        {
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                using (var command = new SqlCommand("dbo.proc_Batch_Add", connectionHolder.Connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(CreateInputParam("@BatchId", SqlDbType.Int, null));
                    command.Parameters.Add(CreateInputParam("@Name", SqlDbType.NVarChar, name));
                    command.Parameters.Add(CreateInputParam("@Note", SqlDbType.NVarChar, note));
                    command.Parameters.Add(CreateInputParam("@ValidFrom", SqlDbType.DateTime, validFrom));
                    command.Parameters.Add(CreateInputParam("@ValidTo", SqlDbType.DateTime, validTo));
                    command.Parameters.Add(CreateInputParam("@ModifiedUser", SqlDbType.NVarChar, UserIdentity.GetUserName()));
                    command.Parameters["@BatchId"].Direction = ParameterDirection.Output;
                    command.ExecuteNonQuery();
                    batchId = (int)command.Parameters["@BatchId"].Value;
                }
            }
        }

        /// <summary>
        /// All fields are overwritten, and null arguments become database NULLs through
        /// CreateInputParam.
        /// </summary>
        private void BatchEdit(int batchId, string name, string note, DateTime? validFrom, DateTime? validTo)
        {
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                using (var command = new SqlCommand("dbo.proc_Batch_Update", connectionHolder.Connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(CreateInputParam("@BatchId", SqlDbType.Int, batchId));
                    command.Parameters.Add(CreateInputParam("@Name", SqlDbType.NVarChar, name));
                    command.Parameters.Add(CreateInputParam("@Note", SqlDbType.NVarChar, note));
                    command.Parameters.Add(CreateInputParam("@ValidFrom", SqlDbType.DateTime, validFrom));
                    command.Parameters.Add(CreateInputParam("@ValidTo", SqlDbType.DateTime, validTo));
                    command.Parameters.Add(CreateInputParam("@ModifiedUser", SqlDbType.NVarChar, UserIdentity.GetUserName()));
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes the batch through the procedure; no status check is made on this side.
        /// </summary>
        public void BatchDelete(int batchId)
        {
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                using (var command = new SqlCommand(
                    "dbo.proc_Batch_Delete", connectionHolder.Connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(CreateInputParam("@BatchId", SqlDbType.Int, batchId));
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row, and the cast to int expects the
        /// procedure to return an int count.
        /// </summary>
        public bool BatchHasRequests(int batchId)
        {
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                using (var command = new SqlCommand(
                    "dbo.proc_Batch_HasRequests", connectionHolder.Connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(CreateInputParam("@BatchId", SqlDbType.Int, batchId));
                    return (int)command.ExecuteScalar() > 0;
                }
            }
        }

        #endregion
     
        #region BatchRetriveScriptsOrdered, ExecuteScripts

        /// <summary>
        /// The procedure returns validation scripts in the first result set and modification
        /// scripts in the second. They are recombined into execution order: ExecuteFirst
        /// validations, then all modifications, then the remaining validations, each group keeping
        /// procedure order. Example: V1(first), V2 and M1, M2 yield V1, M1, M2, V2.
        /// </summary>
        private RequestItemScriptRowCollection BatchRetrieveScriptsOrdered(int batchId, bool pAddGOs)
        {
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                using (var command = new SqlCommand("dbo.proc_Batch_RetrieveScriptsOrdered", connectionHolder.Connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(CreateInputParam("@BatchId", SqlDbType.Int, batchId));
                    RequestItemScriptRowCollection valScripts = new RequestItemScriptRowCollection();
                    RequestItemScriptRowCollection modScripts = new RequestItemScriptRowCollection();
                    SqlDataReader reader = command.ExecuteReader();


                    //get validation scripts
                    if (reader.HasRows)
                    {
                        foreach (var requestItemScript in PopulateRequestItemValidationScriptList(reader))
                        {
                            // GO is appended to the script text itself, so the same rows must not
                            // be executed as commands.
                            if (pAddGOs)
                                requestItemScript.Script = requestItemScript.Script + Environment.NewLine + "GO" + Environment.NewLine;
                            valScripts.Add(requestItemScript);
                        }
                    }
                    // Advances to the modification set even when the validation set was empty.
                    reader.NextResult();
                    //get modification scripts
                    if (reader.HasRows)
                    {
                        foreach (var requestItemScript in PopulateRequestItemModificationScriptList(reader))
                        {
                            if (pAddGOs)
                                requestItemScript.Script = requestItemScript.Script + Environment.NewLine + "GO" + Environment.NewLine;
                            modScripts.Add(requestItemScript);
                        }
                    }
                    var scripts = new RequestItemScriptRowCollection();
                    //first add validation scripts with flag that it should be executed first.
                    foreach (RequestItemValidationScriptRow valRow in valScripts)
                        if (valRow.ExecuteFirst)
                            scripts.Add(valRow);                    
                    //add modification scripts
                    foreach (var modScriptRow in modScripts)
                        scripts.Add(modScriptRow);
                    //add validation scripts
                    foreach (RequestItemValidationScriptRow valRow in valScripts)
                        if (!valRow.ExecuteFirst)
                            scripts.Add(valRow);
                    return scripts;
                }
            }
        }

        /// <summary>
        /// Runs every script on one connection and inside one transaction, collecting one result
        /// per script. A failing modification script rethrows and stops the loop. In validation
        /// mode any Error, or any Warning that is not ignored, throws before Commit, so disposing
        /// the transaction discards the work. Otherwise the transaction is rolled back explicitly.
        /// </summary>
        private List<ExecutionResult> ExecuteScripts(RequestItemScriptRowCollection scripts, ExecutionType executionType, string connectionString, bool live, bool ignoreWarnings)
        {
            var result = new List<ExecutionResult>();
            using (SqlConnectionHolder connectionHolder = BuildConnectionHolder(connectionString))
            {
                using (var transaction = connectionHolder.Connection.BeginTransaction())
                {
                    // Execute the scripts
                    foreach (var requestItemScript in scripts)
                        result.Add(ExecuteRequestItemScript(requestItemScript, live, connectionHolder.Connection, transaction));

                    // In a validation mode set the batch correctly. In application case the RollBack will take place.
                    if (executionType == ExecutionType.Validation)
                    {
                        foreach (var executionResult in result)
                        {
                            if (executionResult == ExecutionResult.Error || (executionResult == ExecutionResult.Warning && !ignoreWarnings))
                                throw new ApplicationException("Validations contains errors.");
                        }
                        transaction.Commit();
                    }
                    else
                    {
                        transaction.Rollback();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs arbitrary script text as one command with the default command timeout. It commits
        /// only for validation and rolls back otherwise, and on failure it rolls back explicitly
        /// before rethrowing.
        /// </summary>
        private void ExecuteCustomScript(string script, ExecutionType executionType, string connectionString)
        {
            using (SqlConnectionHolder connectionHolder = BuildConnectionHolder(connectionString))
            {
                using (var transaction = connectionHolder.Connection.BeginTransaction())
                {
                    try
                    {
                        var command = new SqlCommand(script, connectionHolder.Connection, transaction);
                        command.CommandType = CommandType.Text;
                        command.ExecuteNonQuery();

                        // In a validation mode set the batch correctly. In application case the RollBack will take place.
                        if (executionType == ExecutionType.Validation)
                        {
                            transaction.Commit();
                        }
                        else
                        {
                            transaction.Rollback();
                        }
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Success yields Ok; for a validation script the template's ResultTextOk is stored with
        /// the message "OK". A failing validation script yields Error when its template severity is
        /// "ERROR" (in any case) and Warning otherwise, storing "FAIL" with the exception message.
        /// Failing modification scripts rethrow. Example: severity "error" gives Error.
        /// </summary>
        private ExecutionResult ExecuteRequestItemScript(RequestItemScriptRow requestItemScript, bool live, SqlConnection conn, SqlTransaction transaction)
        {
            try
            {
                var command = new SqlCommand(requestItemScript.Script, conn, transaction);
                // Allows each script 300 seconds instead of the 30-second default of SqlCommand.
                command.CommandTimeout = 300;// 5 minutes timeout
                command.CommandType = CommandType.Text;
                command.ExecuteNonQuery();

                var validationScriptRow = requestItemScript as RequestItemValidationScriptRow;
                if (validationScriptRow != null)
                {
                    var validationTemplate = MetadataStaticLists.Instance.GetValidationScriptTemplateById(requestItemScript.TemplateId);
                    requestItemScript.Result = validationTemplate.ResultTextOk;
                    RequestItemSaveValidationResult(validationScriptRow, live, "OK");
                }
                return ExecutionResult.Ok;
            }
            catch (Exception ex)
            {
                if (requestItemScript is RequestItemValidationScriptRow)
                {
                    var validationTemplate = MetadataStaticLists.Instance.GetValidationScriptTemplateById(requestItemScript.TemplateId);
                    var result = validationTemplate.Severity.Equals("ERROR", StringComparison.InvariantCultureIgnoreCase)
                                     ? ExecutionResult.Error
                                     : ExecutionResult.Warning;
                    requestItemScript.Result = "FAIL";
                    RequestItemSaveValidationResult((RequestItemValidationScriptRow)requestItemScript, live, ex.Message);
                    return result;
                }
                throw;
            }
        }

        /// <summary>
        /// Writes the outcome of one validation script, flagged live or test, through a holder
        /// opened on the provider's own connection string. No transaction is passed, so the command
        /// is not part of the SqlTransaction used to run the scripts.
        /// </summary>
        private void RequestItemSaveValidationResult(RequestItemValidationScriptRow validationScript, bool live, string resultMessage)
        {

            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                using (var command = new SqlCommand("dbo.proc_RequestItemValidationScript_SaveValidationResult", connectionHolder.Connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(
                        CreateInputParam("@RequestItemValidationScriptId", SqlDbType.Int, validationScript.RequestItemValidationScriptId));
                    command.Parameters.Add(
                        CreateInputParam("@Live", SqlDbType.Bit, live));
                    command.Parameters.Add(
                        CreateInputParam("@Result", SqlDbType.NVarChar, validationScript.Result));
                    command.Parameters.Add(
                        CreateInputParam("@ResultMessage", SqlDbType.NVarChar, resultMessage));
                    command.Parameters.Add(CreateInputParam("@ModifiedUser", SqlDbType.NVarChar, UserIdentity.GetUserName()));
                    command.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region BatchDeleteScripts

        /// <summary>
        /// Deletes all scripts for the given batch.
        /// </summary>
        /// <param name="batchId">the primary key of the batch to delete all scripts which belongs to this batch</param>
        private void BatchDeleteScripts(int batchId)
        {
            // Removes all stored scripts of the batch in one procedure call; BatchUnlock calls it
            // only after the status change has succeeded.
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                using (var command = new SqlCommand(
                    "dbo.proc_Batch_DeleteScripts", connectionHolder.Connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(CreateInputParam("@BatchId", SqlDbType.Int, batchId));
                    command.ExecuteNonQuery();
                }
            }
        }

        #endregion
     
        #region SetBatchXXX methods

        /// <summary>
        /// The schedule date is passed as given; ExecuteScalar is used, but its result is
        /// discarded.
        /// </summary>
        public void SetBatchScheduled(int batchId, DateTime pScheduleDate)
        { 
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                using (var command = new SqlCommand("dbo.proc_Batch_Schedule", connectionHolder.Connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(CreateInputParam("@BatchId", SqlDbType.Int, batchId));
                    command.Parameters.Add(CreateInputParam("@ScheduleDate", SqlDbType.DateTime, pScheduleDate));
                    command.ExecuteScalar();

                }
            }
        }

        /// <summary>
        /// Called from BatchSetStatusInternal with the local current time when the status becomes
        /// "APPLICATION_TEST_OK".
        /// </summary>
        private void SetBatchApplied(int batchId, DateTime pApplicationDate)
        {
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                using (var command = new SqlCommand("dbo.proc_Batch_Applied", connectionHolder.Connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(CreateInputParam("@BatchId", SqlDbType.Int, batchId));
                    command.Parameters.Add(CreateInputParam("@ApplicationDate", SqlDbType.DateTime, pApplicationDate));
                    command.ExecuteScalar();

                }
            }
        }

        /// <summary>
        /// Called from BatchSetStatusInternal with the local current time when the status becomes
        /// "APPLICATION_LIVE_OK".
        /// </summary>
        private void SetBatchPropagated(int batchId, DateTime pPropagationDate)
        {
            using (SqlConnectionHolder connectionHolder = ConnectionHolder)
            {
                using (var command = new SqlCommand("dbo.proc_Batch_Propagated", connectionHolder.Connection))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(CreateInputParam("@BatchId", SqlDbType.Int, batchId));
                    command.Parameters.Add(CreateInputParam("@PropagationDate", SqlDbType.DateTime, pPropagationDate));
                    command.ExecuteScalar();
                }
            }
        }
        #endregion

        #endregion
    }

}
