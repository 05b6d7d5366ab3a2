/*
 * Batch status history records through a lazily created singleton that forwards to
 * BatchStatusHistoryDO and rethrows failures as BusinessException. ListByBatchId also replaces
 * each record's status and user with the full objects from BatchStatusBO and UserBO.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.BLL;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.BLL {
	public class BatchStatusHistoryBO : BaseBO {
		protected static BatchStatusHistoryBO _instance;

		public static BatchStatusHistoryBO Instance {
			get {
				if (_instance == null) {
					_instance = new BatchStatusHistoryBO();
				}
				return _instance;
			}
		}

		protected BatchStatusHistoryBO() {
		}

		/// <summary>
		/// Each record from the data layer must already carry BatchStatus and User objects with
		/// their Id set, because those Ids are read to look up the replacements. A missing one
		/// fails with a NullReferenceException, which is wrapped as a BusinessException.
		/// </summary>
		public List<BatchStatusHistoryVO> ListByBatchId(int batchId) {
			try {
				List <BatchStatusHistoryVO> statusHistory = BatchStatusHistoryDO.Instance.ListByBatchId(batchId);
				foreach (BatchStatusHistoryVO history in statusHistory) {
					// The status comes from BatchStatusBO's cached list, so a status added after
					// that cache was loaded becomes null here.
					history.BatchStatus = BatchStatusBO.Instance.FindById(history.BatchStatus.Id);
					history.User = UserBO.Instance.FindById(history.User.Id);
				}
				return statusHistory;
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public virtual void Save( BatchStatusHistoryVO pBatchStatusHistory) {
			try {
				BatchStatusHistoryDO.Instance.Save(pBatchStatusHistory);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public virtual List<BatchStatusHistoryVO> List() {
			try {
				return BatchStatusHistoryDO.Instance.List();
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public virtual void Delete(int? pId) {
			try {
				BatchStatusHistoryDO.Instance.Delete(pId);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public virtual BatchStatusHistoryVO FindById(int? pId) {
			try {
				return BatchStatusHistoryDO.Instance.FindById(pId);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public virtual List<BatchStatusHistoryVO> Find(BatchStatusHistoryVO pBatchStatusHistory) {
			try {
				return BatchStatusHistoryDO.Instance.FindByData(pBatchStatusHistory);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

	}
}
