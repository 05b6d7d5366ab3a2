/*
 * Keeps the contract state types from CoStateTypeBO.List in a shared instance and finds them by Id
 * or by TypeKey through LINQ, returning null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class CoStateTypeSL
    {
        private List<CoStateTypeVO> list;

        private CoStateTypeSL()
        {
            reload();
        }

        public static readonly CoStateTypeSL Instance = new CoStateTypeSL();

        public List<CoStateTypeVO> List
        {
            get
            {
                if (BaseVO.DisableStaticLists)
                    return new CoStateTypeBO().List();
                return list;
            }
            // Only reload can replace the cached list.
            private set => list = value;
        }


        public CoStateTypeVO getItemById(Guid pId)
        {
            return List.Where(t => t.Id.Equals(pId)).FirstOrDefault();
        }


        /// <summary>
        /// String == compares ordinally, so case must match exactly; a null pKey matches only
        /// entries whose TypeKey is null.
        /// </summary>
        public CoStateTypeVO getItemByKey(string pKey)
        {
            return List.Where(t => t.TypeKey == pKey).FirstOrDefault();
        }

        public void reload()
        {
            var bo = new CoStateTypeBO();
            List = bo.List();
        }
    }
}
