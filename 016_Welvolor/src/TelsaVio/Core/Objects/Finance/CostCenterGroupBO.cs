/*
 * Wraps a CostCenterGroupVO and passes loading, saving, deleting and listing on to the
 * CostCenterGroupDO singleton. Its two flags classify a group by how its No begins, and
 * CostCenterBO relies on them for its own person and product checks. Unlike CostCenterBO, nothing
 * is relinked after a find.
 */
using System;
using System.Collections;
using System.Data;

using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;

using TelsaVio.Data.Sql.Finance;

namespace TelsaVio.Core.Objects.Finance
{
	public class CostCenterGroupBO: IBusinessObject {

		private CostCenterGroupVO _vo=new CostCenterGroupVO();

		public CostCenterGroupBO() { }
		public CostCenterGroupBO(CostCenterGroupVO pVO) {
			_vo=pVO==null ? new CostCenterGroupVO() : pVO;
		}

		public CostCenterGroupVO Values {
			get { return _vo; }
			set { _vo = value; }
		}

		#region interface IBusinessObject Members
		public IValueObject ValuesVO {
			get { return _vo; }
		}
		#endregion
		
		public bool IsPersonCCG {
			get {
				// No is upper-cased before the prefix test, so "perns01" and "PERNS01" both count
				// as person groups.
				return _vo.No.ToUpper().StartsWith("PERNS");
			}
		}

        public bool IsProductCCG {
            get {
                // Same case-insensitive prefix test as IsPersonCCG, with LEK as the prefix.
                return _vo.No.ToUpper().StartsWith("LEK");
            }
        }

		public bool ensureLoaded() {
			if(_vo.IsNew)
				return false;
			return (_vo.IsLoaded ? true : find());
		}

		public bool find(Guid pId) {
			_vo=new CostCenterGroupVO(pId);
			return find();
		}

		public bool find() {
			if(CostCenterGroupDO.Instance.find(_vo)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Loads into the current VO by number rather than by id and returns the data layer's
		/// result.
		/// </summary>
		public bool findByNO(String NO) {
			if (CostCenterGroupDO.Instance.findByNO(_vo, NO)) {
				return true;
			}
			return false;
		}

		public bool save(UserVO pChangeUser) {
			return CostCenterGroupDO.Instance.save(_vo, pChangeUser);
		}

		public static bool SyncSave(CostCenterGroupVO pVO){
			return CostCenterGroupDO.Instance.SyncSave(pVO);
		}
		public static bool SyncSave(DataRow pData){
			return CostCenterGroupDO.Instance.SyncSave(pData);
		}

		public bool delete(UserVO pChangeUser) {
			return CostCenterGroupDO.Instance.delete(_vo, pChangeUser);
		}
		
		public static ArrayList listAll() {
			return CostCenterGroupDO.Instance.listAll();
		}

		/// <summary>
		/// The current VO plays no part; the parent group alone selects the list.
		/// </summary>
		public ArrayList list(CostCenterGroupVO pParentGroup) {
			return CostCenterGroupDO.Instance.list(pParentGroup);
		}
	}
}
