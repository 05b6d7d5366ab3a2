/*
 * Keeps a loaded list of cost-center groups in a single instance and finds groups by Id or by the
 * person or product flag on CostCenterGroupBO. With DisableStaticLists set, List reloads from
 * CostCenterGroupBO on each read, so each lookup queries it once.
 */
using System;
using System.Collections;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class CostCenterGroupSL
    {
        public static readonly CostCenterGroupSL Instance = new CostCenterGroupSL();
        private System.Collections.ArrayList _list;
        private CostCenterGroupSL() { reload(); }

        /// <summary>
        /// An untyped ArrayList; the loops cast each item to CostCenterGroupVO.
        /// </summary>
        public ArrayList List
        {
            get { return TelsaVio.Core.Values.BaseVO.DisableStaticLists ? TelsaVio.Core.Objects.Finance.CostCenterGroupBO.listAll() : _list; }
        }

        public CostCenterGroupVO getItemById(Guid pId)
        {
            foreach (CostCenterGroupVO item in List)
            {
                if (item.Id.Equals(pId)) return item;
            }
            return null;
        }

        /// <summary>
        /// Null in gives null out. Otherwise it matches by Id, so a different copy with the same Id
        /// still returns the listed instance.
        /// </summary>
        public CostCenterGroupVO getItemByObjRef(CostCenterGroupVO pObj)
        {
            if (pObj is null) return null;
            return getItemById(pObj.Id);
        }

        public CostCenterGroupVO getPersonCCG()
        {
            foreach (CostCenterGroupVO item in List)
            {
                // Wraps each item in a new BO to read the flag; the first match wins, and the
                // result is null if none matches.
                if (new CostCenterGroupBO(item).IsPersonCCG) return item;
            }
            return null;
        }

        public CostCenterGroupVO getProductCCG()
        {
            foreach (CostCenterGroupVO item in List)
            {
                if (new CostCenterGroupBO(item).IsProductCCG) return item;
            }
            return null;
        }

        public void reload()
        {
            _list = TelsaVio.Core.Objects.Finance.CostCenterGroupBO.listAll();
        }
    }
}
