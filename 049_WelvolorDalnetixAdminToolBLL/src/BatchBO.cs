/*
 * Business-layer operations on batches of requests: each method forwards to BatchDO, RequestData,
 * other BO singletons or the sync-server classes, and rethrows any failure as a BusinessException
 * carrying the original message and exception. GetBatch assembles a batch with its requests,
 * items, validation scripts and each script's latest result. BatchClean builds on that tree: it
 * unlocks the batch, rewrites it with only the requests that have no failing script, and relocks
 * it. Locking also stores a BatchModificationScriptVO holding the batch's generated script, and it
 * does so on a background task.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using PRIVONOR.Core.Serialization;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.RPE.Data;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.SyncPackages;
using Welvolor.Dalnetix.Server.Data.Sql;
using Welvolor.Dalnetix.Server.Synchronizer.Objects;
using TelsaVio.Data.Sql;

namespace Welvolor.Dalnetix.AdminTool.BLL {
	public class BatchBO : BaseBO {
		private static BatchBO instance;

		public BatchVO FindById(int? pId) {
			try {
				return BatchDO.Instance.FindById(pId);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public static BatchBO Instance {
			get {
				if (instance == null) {
					instance = new BatchBO();
				}
				return instance;
			}
		}

		public List<BatchVO> ListByUserIdWithGroups(int userId, DateTime dateFrom, DateTime dateTo) {
			try {
				return BatchDO.Instance.ListByUserIdWithGroups(userId, dateFrom, dateTo);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public List<BatchVO> ListOverdue(int pUserId) {
			try {
				return BatchDO.Instance.ListOverdue(pUserId);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		/// <summary>
		/// Builds the full tree: the batch, its assigned requests and, when validation results
		/// exist, every request item with its scripts attached. Three flat per-batch lists are
		/// loaded and joined in memory by Id.
		/// </summary>
		public BatchVO GetBatch(int batchId) {
			BatchVO batch;
			List<RequestItemVO> requestItems;
			List<RequestValidationScriptVO> allValScripts;
			List<RequestValidationResultVO> allValResults;
			try {
				batch = BatchDO.Instance.FindById(batchId);
				batch.Requests = new SerializableList<RequestVO>(RequestBO.Instance.AssignedList(batch.Id.Value));
				// Without results, the batch is returned with its requests but with no items or
				// scripts loaded.
				if (!BatchDO.Instance.BatchHasValidationResults(batch.Id.Value)) {
					return batch;
				}
				requestItems = RequestItemBO.Instance.ListByBatchId(batch.Id.Value);
				allValScripts = RequestValidationScriptBO.Instance.ListByBatchId(batch.Id.Value);
				allValResults = RequestValidationResultBO.Instance.ListByBatchId(batch.Id.Value);

				// Keeps for each script the matching result with the highest Id, whatever the list
				// order; for example, results 5 and 9 for the same script leave result 9.
				foreach (RequestValidationScriptVO script in allValScripts) {
					foreach (RequestValidationResultVO result in allValResults) {
						if (result.RequestValidationScript.Id == script.Id && (script.RequestValidationResult == null || script.RequestValidationResult.Id < result.Id)) {
							script.RequestValidationResult = result;
						}
					}
				}
				foreach (RequestItemVO requestItem in requestItems) {
					foreach (RequestValidationScriptVO script in allValScripts) {
						// The Contains check stops a script being added twice to an item; items
						// are added to requests below with no such check.
						if (script.RequestItem.Id == requestItem.Id && !requestItem.RequestValidationScripts.Contains(script)) {
							requestItem.RequestValidationScripts.Add(script);
						}
					}
				}
				foreach (RequestVO request in batch.Requests) {
					foreach (RequestItemVO requestItem in requestItems) {
						if (requestItem.Request.Id == request.Id) {
							request.RequestItems.Add(requestItem);
						}
					}
				}
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}

			return batch;
		}

		/// <summary>
		/// The batch row is created first so that its new id can be used to attach the requests,
		/// and that id is returned to the caller.
		/// </summary>
		public int BatchCreate(string name, string note, DateTime? validFrom, DateTime? validTo, List<RequestVO> requests) {
			try {
				int batchId;
				RequestData.BatchCreate(out batchId, name, note, validFrom, validTo);
				RequestBO.Instance.UpdateBatchRequests(batchId, requests);
				return batchId;
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public void BatchEdit(int batchId, string name, string note, DateTime? validFrom, DateTime? validTo, List<RequestVO> requests) {
			try {
				RequestData.BatchEdit(batchId, name, note, validFrom, validTo);
				RequestBO.Instance.UpdateBatchRequests(batchId, requests);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public void BatchDelete(int batchId) {
			try {
				// Each request of the batch is deleted before the batch row itself.
				foreach (RequestRow rReq in RequestData.RequestListByBatchId(batchId)) {
					RequestData.RequestDelete(rReq.RequestId);
				}
				RequestData.BatchDelete(batchId);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public void BatchLockOrDelete(int batchId) {
			try {
				// A batch with changed objects is kept and locked; a batch without any is deleted
				// outright.
				if (RequestStaticLists.Instance.GetAllChangedObjects(batchId).Count > 0) {
					BatchLock(batchId);
				} else {
					BatchDelete(batchId);
				}
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public void BatchLock(int batchId) {
			try {
				RequestData.BatchLock(batchId);
				// The modification script is read and saved on a thread-pool task after the lock
				// call returns. This method does not wait for it, and its catch covers only the
				// lock call and the starting of the task.
				Task.Factory.StartNew(() => {
					var batchVo = FindById(batchId);
					var batchModificationScript = new BatchModificationScriptVO() {
						Batch = batchVo,
						ChangeDate = batchVo.ChangeDate,
						ChangeUser = batchVo.ChangeUser,
						Script = RequestData.BatchGetSripts(batchId, true, batchVo.Name, batchVo.Note)
					};
					BatchModificationScriptBO.Instance.Save(batchModificationScript);
				});
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public void BatchUnlock(int batchId) {
			try {
				RequestData.BatchUnlock(batchId);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public void ScheduleBatch(int batchId, DateTime pScheduleDate) {
			try {
				RequestData.ScheduleBatch(batchId, pScheduleDate);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		/// <summary>
		/// Order matters: the tree is read with GetBatch, the batch is unlocked before BatchEdit
		/// rewrites it, and it is relocked only if requests remain. Failures from these nested
		/// calls arrive already wrapped, so the caller sees a BusinessException inside a
		/// BusinessException.
		/// </summary>
		public void BatchClean(int batchId) {
			try {
				BatchVO batchVo = GetBatch(batchId);
				BatchUnlock(batchId);

				var requests = new List<RequestVO>();
				foreach (RequestVO request in batchVo.Requests) {
					// A request is dropped if any of its items has any script whose Result is
					// "FAIL"; for example, one failing script on one of three items removes the
					// whole request.
					if (request.RequestItems.Exists((reqItem) => reqItem.RequestValidationScripts.Exists((script) => script.Result == "FAIL")) == false) {
						requests.Add(request);
					}
				}

				// Name and Note are compared with AutoName and AutoNote before Requests is
				// replaced, and they are copied from them afterwards.
				bool updateName = batchVo.Name == batchVo.AutoName;
				bool updateNote = batchVo.Note == batchVo.AutoNote;
				batchVo.Requests = new SerializableList<RequestVO>(requests);

				if (updateName) {
					batchVo.Name = batchVo.AutoName;
				}
				if (updateNote) {
					batchVo.Note = batchVo.AutoNote;
				}

				BatchEdit(batchId, batchVo.Name, batchVo.Note, batchVo.ValidFrom, batchVo.ValidTo, batchVo.Requests);

				if (batchVo.Requests.Count > 0) {
					BatchLock(batchId);
				}
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public List<ExecutionResult> BatchExecuteSripts(int batchId, ExecutionType executionType, ConnectionType connectionType, bool ignoreWarnings, bool pSetStatusOptional) {
			try {
				return RequestData.BatchExecuteSripts(batchId, executionType, connectionType, ignoreWarnings, pSetStatusOptional);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public void ExecuteCustomSript(string script, ExecutionType executionType, ConnectionType connectionType) {
			try {
				RequestData.ExecuteCustomSript(script, executionType, connectionType);
				// The connector's cache is cleared only after a script is executed against the
				// database.
				if (executionType == ExecutionType.ExecuteScript && connectionType == ConnectionType.DataBase) {
					SqlConnector.CnnProvider.ClearCache();
				}
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public string GetSqlScript(int batchId, string name, string note) {
			try {
				return RequestData.BatchGetSripts(batchId, true, name, note);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public List<SuperUserWithSyncInfoVO> GetListOfSuperusersWithClients() {
			try {
				List<SuperUserWithSyncInfoVO> superusers = new List<SuperUserWithSyncInfoVO>();
				// Only the first table of the returned DataSet is read, giving one VO per row.
				foreach (DataRow row in SyncServerBO.GetListOfSuperusersWithClients().Tables[0].Rows) {
					SuperUserWithSyncInfoVO su = SyncPackagesFactory.CreateSuperUserWithSyncInfoVO(row);
					superusers.Add(su);
				}
				return superusers;
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public List<Guid> GetEntityElementIdsFromBatch(int pBatchId) {
			try {
				return RequestData.GetEntityElementIdsFromBatch(pBatchId);
			} catch (Exception exc) {
				throw new BusinessException(exc.Message, exc);
			}
		}

		public void GeneratePackagesForClient(Guid clientId, List<Guid> pElementIds) {
			try {
				// The steps run in order: the element ids become a query, and the query becomes a
				// custom package whose catalog log id drives package generation. Only after that
				// is the client enabled.
				string qry = SyncPackagesFactory.BuildQueryForCustomPackage(pElementIds);
				Guid catalogLogId = SyncServerDO.CreateCustomDataPackageForAT(clientId, qry);
				ProcessGenerationDO.GeneratePackageForClient(clientId, catalogLogId);
				SyncServerBO.EnableClient(clientId);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}
	}
}
