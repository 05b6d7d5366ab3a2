/*
 * Change types are loaded once into a read-only list when the singleton is created. FindById scans
 * that list by Id and returns null when none matches, while List always queries ChangeTypeDO
 * again.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.BLL;
using Welvolor.Dalnetix.AdminTool.DAL;
using Welvolor.Dalnetix.AdminTool.VO;

namespace Welvolor.Dalnetix.AdminTool.BLL {
	public class ChangeTypeBO {
		protected static ChangeTypeBO _instance;
		private readonly List<ChangeTypeVO> _list;

		public static ChangeTypeBO Instance {
			get {
				if (_instance == null) {
					_instance = new ChangeTypeBO();
				}
				return _instance;
			}
		}

		protected ChangeTypeBO() {
			// A failure here propagates out of Instance and leaves it null, so a later access
			// reloads the list.
			_list = List();
		}

		public List<ChangeTypeVO> List() {
			try {
				return ChangeTypeDO.Instance.List();
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

		public ChangeTypeVO FindById(int? pId) {
			try {
				foreach (ChangeTypeVO changeType in _list) {
					if (changeType.Id.Equals(pId)) {
						return changeType;
					}
				}
				return null;
			} catch (Exception e) {
				throw new BusinessException(e.Message, e);
			}
		}

	}
}
