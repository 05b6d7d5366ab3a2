/*
 * Wraps one geo unit value object and forwards most static calls straight to the GeoUnitDO data
 * singleton for listing, saving, tree and type queries and link deletion. A few methods do more on
 * top of that call. The owner lookup loads the person and user through their business objects, and
 * the related-item listing swaps each relation type for the RelTypeSL entry. The string and sort
 * helpers work on lists the caller already holds. The only instance state is the wrapped value
 * object, which none of the static methods read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values; 
using welvolor.dalnetix.Core.Values.TransferOrders;

namespace TelsaVio.Core.Objects
{
    public class GeoUnitBO : IBusinessObject
    {
        /// <summary>
        /// Starts as an empty value object, so Values is non-null until a caller assigns null
        /// through the setter.
        /// </summary>
        private GeoUnitVO _vo = new GeoUnitVO();

        #region "Public methods"
        public GeoUnitBO() {}

        public GeoUnitBO(GeoUnitVO pVO)
        {
            // A null argument is replaced by an empty value object, giving the same start as the
            // parameterless constructor.
            _vo = pVO == null ? new GeoUnitVO() : pVO;
        }

        public GeoUnitVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public static List<BEGeoUnitVO> listGeoUnitsWithPersons(OrgUnitVO pBU, List<PersonTypeVO> pTypeList)
        {
            return TelsaVio.Data.Sql.GeoUnitDO.Instance.listGeoUnitsWithPersons(pBU, pTypeList);
        }

        [Obsolete("KB: fetched from the cache now")]
        public static List<GeoUnitVO> listUsersGeoUnitsForManager(PersonVO pManager)
        {
            return TelsaVio.Data.Sql.GeoUnitDO.Instance.listUsersGeoUnitsForManager(pManager);
        }
        
        public static List<BEGeoUnitVO> ListGeoUnitsWithPerson()
        {
            return TelsaVio.Data.Sql.GeoUnitDO.Instance.ListGeoUnitsWithPerson();
        }
        
        public static List<GeoUnitVO> List(GeoUnitVO.GeoUnitType pGeoUnitType)
        {
            return TelsaVio.Data.Sql.GeoUnitDO.Instance.List(pGeoUnitType);
        }

        public static List<GeoUnitVO> ListAll()
        {
            return TelsaVio.Data.Sql.GeoUnitDO.Instance.ListAll();
        }
  
        public static Tuple<PersonVO, UserVO> GetGeoUnitOwner(Guid idGeoUnit)
        {
            // FirstOrDefault yields null when the unit has no owner relation; an ownerless unit
            // then gives a pair of nulls, which callers can still deconstruct.
            var owner = TelsaVio.Data.Sql.GeoUnitDO.Instance.getItemsWithRelationKey(idGeoUnit, "GEOUNITOWNER").FirstOrDefault();
            if (owner == null)
                return new Tuple<PersonVO, UserVO>(null, null);
            // The data layer's raw pair is not returned as is: each half goes through its business
            // object's ensureLoaded, and the values those objects hold afterwards are returned.
            PersonBO personOwner = new PersonBO(owner.Item1);
            personOwner.ensureLoaded(false, false, false);
            // The user half is wrapped in a new UserVO built from owner.Item2 before loading.
            UserBO userOwner = new UserBO(new UserVO(owner.Item2));
            userOwner.ensureLoaded();

            return new Tuple<PersonVO, UserVO>(personOwner.Values, userOwner.Values);
        }

        public static List<GeoUnitVO> GetDistrictsList()
        {
            // Districts are just the general List call with the District type.
            return GeoUnitBO.List(GeoUnitVO.GeoUnitType.District);
        }

        public static ArrayList getListForRelatedItem (Guid pRelItemId)
        {
            ArrayList geoUnitList = TelsaVio.Data.Sql.GeoUnitDO.Instance.getListForRelatedItem(pRelItemId);

            // Each element of the ArrayList is cast to BEGeoUnitVO by the foreach, so an element
            // of any other type throws InvalidCastException.
            foreach (BEGeoUnitVO beGeoUnitVo in geoUnitList)
            {
                if (beGeoUnitVo.RelType != null)
                {
                    // The relation type is replaced by the RelTypeSL entry with the same Id, so
                    // every link points at the shared list entry; links with no relation type keep
                    // null.
                    beGeoUnitVo.RelType = RelTypeSL.Instance.getItemById(beGeoUnitVo.RelType.Id);
                }
            }
            
            return geoUnitList;            
        }

        #region "Utils"

        /// <summary>
        /// Returns a string with 'name' string of all the objects in the list, separated by ';' caracter. 
        /// </summary>
        /// <param name="pGeoUnitList"></param>
        /// <returns>The list of geo unit names, separated by ';' caracter</returns>

        public static string mapListToString(IEnumerable<GeoUnitVO> pGeoUnitList)
        {
            // Empty input gives "". Names "North", "South" give "North; South", because the
            // separator is "; " with a space and is added only once the accumulated text is
            // non-empty. An empty first name therefore adds no separator before the next one.
            var stb = "";
            foreach (GeoUnitVO geoUnit in pGeoUnitList)
            {
                stb = stb + (stb.Equals("") ? "" : "; ") + geoUnit.GeoUnitName;
            }
            return stb;
        }
        #endregion

        public static bool deleteBeGeoUnitLink(IValueObject pVO, GeoUnitVO pGeoUnit, UserVO pChangeUser)
        {
            return TelsaVio.Data.Sql.GeoUnitDO.Instance.deleteBeGeoUnitLink(pVO, pGeoUnit, pChangeUser);
        }

        /// <summary>
        /// Sorteaza lista de GeoUnit-uri in functie de numele lor
        /// </summary>
        /// <param name="pList">lista de GeoUnit-uri</param>
        /// <returns>lista sortata</returns>
        public static List<GeoUnitVO> getListSortedByName(List<GeoUnitVO> pList)
        {
            // Null input gives null. Otherwise the list is sorted in place with
            // DisplayNameComparer and the same instance is returned, so the caller's list is
            // reordered too.
            if (pList == null)
                return null;
            pList.Sort(new GeoUnitVO.DisplayNameComparer());
            return pList;
        }

        public static List<GeoUnitTypeVO> ListGeoUnitTypes()
        {
            return TelsaVio.Data.Sql.GeoUnitDO.Instance.ListGeoUnitTypes();
        }
        #endregion

        public static bool Save(GeoUnitVO pGeoUnit, UserVO pChangeUser)
        {
            return TelsaVio.Data.Sql.GeoUnitDO.Instance.Save(pGeoUnit, pChangeUser);
        }

        public static List<GeoUnitTreeVO> ListGeoUnitTree()
        {
            return TelsaVio.Data.Sql.GeoUnitDO.Instance.ListGeoUnitTree();
        }
    }
}
