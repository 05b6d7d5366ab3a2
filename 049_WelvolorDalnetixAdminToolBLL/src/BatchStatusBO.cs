/*
 * Batch statuses with an in-memory copy: the singleton loads all statuses once when first created,
 * and FindById searches only that copy. The other methods go to BatchStatusDO each time and wrap
 * failures in BusinessException.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.BLL;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.BLL {
	public class BatchStatusBO : BaseBO {
		protected static BatchStatusBO _instance;
		/// <summary>
		/// Filled once in the constructor; Save and Delete do not refresh it, so FindById keeps
		/// returning the statuses as they were at first use.
		/// </summary>
		private List<BatchStatusVO> _list;

		public static BatchStatusBO Instance {
			get {
				if (_instance == null) {
					_instance = new BatchStatusBO();
				}
				return _instance;
			}
		}

		protected BatchStatusBO() {
			// If loading fails, the constructor throws and Instance stays null, so the next access
			// tries again.
			_list = List();
		}

		public BatchStatusVO FindById(int? pId) {
			try {
				foreach (BatchStatusVO batchStatus in _list) {
					if (batchStatus.Id.Equals(pId)) {
						return batchStatus;
					}
				}
				// When no cached status has that id, the result is null rather than an exception.
				return null;
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public virtual void Save(BatchStatusVO pBatchStatus) {
			try {
				BatchStatusDO.Instance.Save(pBatchStatus);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public virtual List<BatchStatusVO> List() {
			try {
				return BatchStatusDO.Instance.List();
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public virtual void Delete(int? pId) {
			try {
				BatchStatusDO.Instance.Delete(pId);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public virtual List<BatchStatusVO> Find(BatchStatusVO pBatchStatus) {
			try {
				return BatchStatusDO.Instance.FindByData(pBatchStatus);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}
	}
}
