/*
 * Caches the TypeVO entries that TypeBO.List yields for the "CONTRACT_COMMISSION" category and
 * looks them up by Id, TypeKey, SortNo or another object's Id, each returning the first match or
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;


namespace TelsaVio.Core.Objects.StaticLists
{
    public class ContractCommissionTypeSL
    {
        private List<TypeVO> list;

        private ContractCommissionTypeSL()
        {
            reload();
        }

        public static readonly ContractCommissionTypeSL Instance = new ContractCommissionTypeSL();

        public List<TypeVO> List
        {
            get
            {
                // With static lists disabled, every read calls reload, which also overwrites the
                // cached field, so each access queries TypeBO and replaces the shared list.
                if (BaseVO.DisableStaticLists)
                    return reload();
                return list;
            }
            private set => list = value;
        }

        public TypeVO getItemById(Guid pId)
        {
            return List.Where(t => t.Id.Equals(pId)).FirstOrDefault();
        }

        public TypeVO getItemByObjRef(TypeVO pObj)
        {
            if (pObj == null)
                return null;
            return getItemById(pObj.Id);
        }

        public TypeVO getItemByKey(string pKey)
        {
            return List.Where(t => t.TypeKey == pKey).FirstOrDefault();
        }

        public TypeVO getItemBySortNo(int pSortNo)
        {
            return List.Where(t => t.SortNo == pSortNo).FirstOrDefault();
        }

        /// <summary>
        /// Returns the new list so the List getter can hand it back directly.
        /// </summary>
        public List<TypeVO> reload()
        {
            List = TypeBO.List("CONTRACT_COMMISSION");
            return list;
        }
    }
}
