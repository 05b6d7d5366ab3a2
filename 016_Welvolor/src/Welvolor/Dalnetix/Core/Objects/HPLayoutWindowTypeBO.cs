/*
 * Lists the home-page layout window types and finds one by key, reading the
 * HomePageLayoutWindowType group through the inherited TypeBO.getList.
 */
using System.Collections;
using System.Collections.Generic;

using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    public class HPLayoutWindowTypeBO : TypeBO, IBusinessObject {

        //hodnota
        private HPLayoutWindowTypeVO _vo = new HPLayoutWindowTypeVO();


        public HPLayoutWindowTypeBO() {
        }


        public HPLayoutWindowTypeVO Values {
            get { return _vo; }
			set { _vo = value; }
        }

        public IValueObject ValuesVO {
            get {
                return _vo;
            }
        }


        /**
         * Vrati list moznosti
         */
        public static List<HPLayoutWindowTypeVO> getList() {
            // A throwaway instance exists only to call the inherited instance method. The foreach
            // cast needs every element to be an HPLayoutWindowTypeVO, or it throws
            // InvalidCastException.
            var retVO = new HPLayoutWindowTypeBO().getList(TypeVO.TypeGroup.HomePageLayoutWindowType);
            List<HPLayoutWindowTypeVO> retList = new List<HPLayoutWindowTypeVO>();

            foreach (HPLayoutWindowTypeVO windowTypeVO in retVO) {
                retList.Add(windowTypeVO);
            }

            return retList;
        }


        /**
         * Najde ze seznamu moznych hodnot dle parametru.
         */
        public static HPLayoutWindowTypeVO getItemByKey(string key) {
            // Fetches the whole list again on each call and returns the first entry whose TypeKey
            // equals key by case-sensitive string comparison, or null when none matches.
            ArrayList arrayList = new HPLayoutWindowTypeBO().getList(TypeVO.TypeGroup.HomePageLayoutWindowType);

            foreach (HPLayoutWindowTypeVO vo in arrayList) {
                if(vo.TypeKey == key) {
                    return vo;
                }
            }

            return null;
        }
    }
}
