/*
 * Wraps a history value of a dynamic field and passes row saving and history lookups to the
 * DynFldHistoryValueDO singleton.
 */
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
	public class DynFldHistoryValueBO : IBusinessObject
	{
        /// <summary>
        /// Starts as an empty VO, so Values is set even when the parameterless constructor is used.
        /// </summary>
        private DynFldHistoryValueVO _values = new DynFldHistoryValueVO();

		public DynFldHistoryValueBO()
        {
		}

        public DynFldHistoryValueBO(System.Guid pId)
        {
            Values = new DynFldHistoryValueVO(pId);
        }

        public DynFldHistoryValueVO Values
        { 
			get { return _values; } 
			set { _values = value; }
		}

		public IValueObject ValuesVO
        { 
			get { return Values; }
		}

		public static bool SyncSave(DataRow pData)
        {
			return DynFldHistoryValueDO.Instance.SyncSave(pData);
		}

        /// <summary>
        /// Returns whatever list the data object builds for that item value; nothing is filtered
        /// here.
        /// </summary>
        public static List<DynFldHistoryValueVO> ListHistoryValuesForValue(
            DynFldItemVO.ItemValue itemValue)
        {
            return DynFldHistoryValueDO.Instance.ListHistoryValuesForValue(itemValue);
        }
    }
}
