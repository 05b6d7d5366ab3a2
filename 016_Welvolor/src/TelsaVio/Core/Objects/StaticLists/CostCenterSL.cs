/*
 * Caches all cost centers in one instance and finds one by Id, reading fresh from CostCenterBO on
 * each access when DisableStaticLists is set.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Values.Finance;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class CostCenterSL
    {
        public static readonly CostCenterSL Instance = new CostCenterSL();
        private List<CostCenterVO> list;
        private CostCenterSL() { reload(); }

        public List<CostCenterVO> List
        {
            get { return TelsaVio.Core.Values.BaseVO.DisableStaticLists ? TelsaVio.Core.Objects.Finance.CostCenterBO.listAll() : list; }
            // Private, so only reload sets the cached list.
            private set { list = value; }
        }

        public void reload()
        {
            List = TelsaVio.Core.Objects.Finance.CostCenterBO.listAll();
        }

        public CostCenterVO getItemById(Guid pId)
        {
            // Find returns null when no Id matches.
            return List.Find(cc => cc.Id == pId);
        }

        public CostCenterVO getItemByObjRef(CostCenterVO pObj)
        {
            if (pObj is null) return null;
            return getItemById(pObj.Id);
        }
    }
}
