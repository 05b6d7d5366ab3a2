/*
 * Caches specializations sorted by DisplayName in a singleton created on first access, together
 * with a filtered copy that drops items whose IdNo3 reads HIDDEN in any letter case. reload
 * refreshes the main list and discards the filtered copy, so the next read rebuilds it from the
 * new data. A second class adds shortcuts on the inherited update request type list, each
 * returning the first type with a given flag, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using welvolor.dalnetix.Core.Objects.StaticLists;

using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class SpecializationSL
    {
        private List<SpecializationVO> _list;
        private List<SpecializationVO> _listWithoutHidden;
        private static SpecializationSL _instance;

        private SpecializationSL()
        {
            reload();
        }

        public static SpecializationSL Instance
        {
            get
            {
                // The constructor runs reload, so the first access of Instance performs the load.
                if (_instance == null)
                    _instance = new SpecializationSL();

                return _instance;
            }
        }

        public List<SpecializationVO> List
        {
            get
            {
                if (BaseVO.DisableStaticLists)
                    return new SpecializationBO().getList();
                return _list;
            }
        }

        /// <summary>
        /// Filled on first read and cleared by reload, so the next read filters again. With the
        /// switch on, it still filters one fresh read and keeps it.
        /// </summary>
        public List<SpecializationVO> ListWithoutHidden
        {
            get
            {
                if (_listWithoutHidden == null)
                    filterHidden();

                return _listWithoutHidden;
            }
        }

        public SpecializationVO getItemById(Guid pId)
        {
            return List.FirstOrDefault(vo => vo.Id.Equals(pId));
        }

        public SpecializationVO GetItemByKey(string key)
        {
            // Uses string equality, so the match is exact and case-sensitive; the first match
            // wins, and the result is null if none matches.
            return List.FirstOrDefault(vo => vo.Key == key);
        }

        public SpecializationVO getItemByObjRef(SpecializationVO pObj)
        {
            if (pObj == null)
                return null;
            return getItemById(pObj.Id);
        }

        private void filterHidden()
        {
            _listWithoutHidden = new List<SpecializationVO>();
            foreach (SpecializationVO item in List)
            {
                // ToUpper makes the check case-insensitive, so hidden, Hidden and HIDDEN are all
                // excluded.
                if (!item.IdNo3.ToUpper().Equals("HIDDEN"))
                    _listWithoutHidden.Add(item);
            }
        }

        public void reload()
        {
            // Cleared before the switch check, so the filtered copy is rebuilt on the next read in
            // either mode.
            _listWithoutHidden = null;

            // With the switch on, _list is left as it is and List queries SpecializationBO on each
            // read.
            if (BaseVO.DisableStaticLists)
                return;

            SpecializationBO bo = new SpecializationBO();

            _list = bo.getList().OrderBy(vo => vo.DisplayName).ToList();
        }
    }


    public class UpdateRequestTypeSL : DramerexTypeSL<UpdateRequestTypeVO>
    {
        public static UpdateRequestTypeVO GetPersonUpdateRequest()
        {
            var result = Instance.List.FirstOrDefault(vo => vo.IsPersonUpdateRequest);
            return result;
        }

        public static UpdateRequestTypeVO GetInstitutionUpdateRequest()
        {
            var result = Instance.List.FirstOrDefault(vo => vo.IsInstitutionUpdateRequest);
            return result;
        }

        public static UpdateRequestTypeVO GetNewPersonNewInstitutionUpdateRequest()
        {
            var result = Instance.List.FirstOrDefault(vo => vo.IsNewPersonNewInstitutionUpdateRequest);
            return result;
        }

        public static UpdateRequestTypeVO GetActivityUpdateRequest()
        {
            var result = Instance.List.FirstOrDefault(vo => vo.IsActivityUpdateRequest);
            return result;
        }
    }
}
