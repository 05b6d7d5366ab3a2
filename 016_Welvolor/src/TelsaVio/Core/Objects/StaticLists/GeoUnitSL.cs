/*
 * Serves districts and countries from one lazily created instance. Districts are loaded sorted by
 * name and searched by Id, name or IdNo1. With DisableStaticLists set, they come from the
 * connection provider's object cache, keyed by this instance's Guid, instead of the field.
 * Countries are built on first read with translated names and kept until reload.
 */
using TelsaVio.Data.Sql;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;
using Dalnetix.Resources.ET;
using Dalnetix.Common.Helpers;
using Dalnetix.EnumerationTables;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class GeoUnitSL
    {
        private List<GeoUnitVO> _districts;
        private static GeoUnitSL _instance;
        private List<GeoUnitVO> _countries;

        /// <summary>
        /// Key for the connection provider's cache, unique to this instance.
        /// </summary>
        private readonly Guid _objectId = Guid.NewGuid();

        private GeoUnitSL()
        {
            reload();
        }

        public static GeoUnitSL Instance
        {
            get 
            {
                // Created on first access rather than when the type loads.
                if (_instance == null)
                {
                    _instance = new GeoUnitSL();
                }
                
                return _instance; 
            }
        }

        public List<GeoUnitVO> Districts
        {
            get
            {
                if (TelsaVio.Core.Values.BaseVO.DisableStaticLists)
                {
                    return SqlConnector.CnnProvider.GetObjectFromCache<List<GeoUnitVO>>(_objectId, () =>
                        {
                            return GeoUnitBO.getListSortedByName(GeoUnitBO.GetDistrictsList()).ToList();
                        });
                }

                return _districts;
            }
            private set { _districts = value; }
        }

        public GeoUnitVO getDistrictById(Guid pId)
        {
            return Districts.FirstOrDefault(d => d.Id == pId);
        }

        public GeoUnitVO getDistrictByName(string geounitName)
        {
            return Districts.FirstOrDefault(d => d.GeoUnitName == geounitName);
        }

        /// <summary>
        /// Null in gives null out; otherwise it returns the listed district with the same Id.
        /// </summary>
        public GeoUnitVO getDistrictByObjRef(GeoUnitVO pObj)
        {
            if (pObj is null) return null;
            return getDistrictById(pObj.Id);
        }

        /// <summary>
        /// Uses List.Find, which returns null when no district has that name.
        /// </summary>
        public static GeoUnitVO GetByName(string name)
        {
            return Instance.Districts.Find(d => d.GeoUnitName == name);
        }

        public ArrayList getListForRelatedItem(Guid pRelItemId)
        {
            ArrayList beGUList = GeoUnitBO.getListForRelatedItem(pRelItemId);
            ArrayList retVal = new ArrayList();
            foreach (BEGeoUnitVO item in beGUList)
            {
                // Each related geo unit is replaced by the listed district with the same Id; an Id
                // not among the districts adds null.
                retVal.Add(getDistrictById(item.GeoUnit.Id));
            }
            return retVal;
        }

        public void reload()
        {
            // Leaves the fields, including the cached countries, untouched while static lists are
            // disabled.
            if (TelsaVio.Core.Values.BaseVO.DisableStaticLists) return;

            Districts = GeoUnitBO.getListSortedByName(GeoUnitBO.GetDistrictsList()).ToList();
            _countries = null;
        }

        /// <summary>
        /// Returns IdNo1 of the first district named pName, or pName itself when none matches, so
        /// an unknown name comes back unchanged.
        /// </summary>
        public string GetDistrictShortcutByName(string pName)
        {
            foreach (GeoUnitVO item in Districts)
            {
                if (item.GeoUnitName == pName)
                    return item.IdNo1;
            }
            return pName;
        }

        public List<GeoUnitVO> Countries
        {
            get
            {
                if (_countries is null)
                {
                    List<GeoUnitVO> lst = GeoUnitBO.List(GeoUnitVO.GeoUnitType.ReportGeoUnitType);
                    foreach (GeoUnitVO geoUnit in lst)
                        geoUnit.GeoUnitName = Translations.ET.GetResource("RegionInfo_" + geoUnit.IdNo1, geoUnit.GeoUnitName);

                    // Sorted by Sorder, with ties broken by translated name.
                    _countries = lst.OrderBy(c => c.Sorder).ThenBy(x => x.GeoUnitName).ToList();
                }

                return _countries;
            }
        }

        public GeoUnitVO GetDistrictByIdno(string idno)
        {
            return Districts.FirstOrDefault(d => d.IdNo1 == idno);
        }
    }
}
