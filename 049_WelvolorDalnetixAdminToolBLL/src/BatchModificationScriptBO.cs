/*
 * Business-layer access to stored batch modification scripts through a lazily created singleton.
 * Its virtual methods each forward to BatchModificationScriptDO and rethrow any failure as a
 * BusinessException with the original message and inner exception.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.BLL;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.BLL {
	public class BatchModificationScriptBO : BaseBO {
		protected static BatchModificationScriptBO _instance;

		public static BatchModificationScriptBO Instance {
			get {
				if (_instance == null) {
					_instance = new BatchModificationScriptBO();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Protected, so instances come only from Instance or from a subclass, which can override
		/// the virtual methods.
		/// </summary>
		protected BatchModificationScriptBO() {
		}

		public virtual void Save( BatchModificationScriptVO pBatchModificationScript) {
			try {
				BatchModificationScriptDO.Instance.Save(pBatchModificationScript);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public virtual List<BatchModificationScriptVO> List() {
			try {
				return BatchModificationScriptDO.Instance.List();
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public virtual void Delete(int? pId) {
			try {
				BatchModificationScriptDO.Instance.Delete(pId);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public virtual BatchModificationScriptVO FindById(int? pId) {
			try {
				return BatchModificationScriptDO.Instance.FindById(pId);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		/// <summary>
		/// The given VO is handed unchanged to FindByData, which does the matching.
		/// </summary>
		public virtual List<BatchModificationScriptVO> Find(BatchModificationScriptVO pBatchModificationScript) {
			try {
				return BatchModificationScriptDO.Instance.FindByData(pBatchModificationScript);
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

	}
}
