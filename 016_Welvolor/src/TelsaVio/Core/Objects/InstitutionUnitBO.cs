/*
 * Wraps an InstitutionUnitVO and passes loading, saving, lookups and listings to the
 * InstitutionUnitDO singleton. When a value object arrives through a constructor, a successful
 * find, or one of the two ArrayList listings, its Type is swapped for the cached entry with the
 * same Id from the institution-unit type static list. ensureLoaded reads from the store only when
 * the value object is neither new nor already loaded. It can also load the linked address. The
 * district name is resolved lazily from the geo-unit static list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.StaticLists;
using System.Data;
using Dalnetix.Common;
using TelsaVio.Data.Sql;
using System.Runtime.CompilerServices;

namespace TelsaVio.Core.Objects
{
    public class InstitutionUnitBO : IBusinessObject
    { 
        private InstitutionUnitVO _vo = new InstitutionUnitVO();

        // Construktori
        public InstitutionUnitBO() { }
        /// <summary>
        /// A null argument falls back to an empty value object, so _vo is not null after either
        /// data-carrying constructor.
        /// </summary>
        public InstitutionUnitBO(InstitutionUnitVO pVO) { _vo = (pVO != null ? pVO : new InstitutionUnitVO()); setLinkedStaticObjects(); }
        public InstitutionUnitBO(System.Guid pId) { _vo = new InstitutionUnitVO(pId); setLinkedStaticObjects(); }

        public InstitutionUnitVO Values { set { _vo = value; } get { return _vo; } }
        /// <summary>
        /// Stricter than getDistrictName: the geo unit must also not be new, while getDistrictName
        /// only needs the address and geo unit to be present.
        /// </summary>
        public bool HasDistrict { get { return ((_vo.Address != null) && (_vo.Address.GeoUnit != null) && (!_vo.Address.GeoUnit.IsNew)); } }
        public IValueObject ValuesVO { get { return _vo; } }
        public string UnitTypeCaption { get { return _vo.Type != null ? _vo.Type.TypeName : ""; } }
        public bool HasAddress { get { return _vo.Address != null; } }

        public String getDistrictName()
        {
            if ((_vo.Address == null) || (_vo.Address.GeoUnit == null)) return "";
            // A geo unit that is not loaded is replaced in place by the district looked up by its
            // Id, so later calls skip the lookup.
            if (!_vo.Address.GeoUnit.IsLoaded) _vo.Address.GeoUnit = TelsaVio.Core.Objects.StaticLists.GeoUnitSL.Instance.getDistrictById(_vo.Address.GeoUnit.Id);
            return _vo.Address.GeoUnit.GeoUnitName;
        }

        // -- Metody --
        public bool ensureLoaded() { return ensureLoaded(false); }
        public bool ensureLoaded(bool pLoadAddress)
        {
            // A new value object has nothing stored, so it reports failure without querying.
            if (_vo.IsNew) return false;
            if (!_vo.IsLoaded)
            {
                if (!this.find()) return false;
            }
            // The address is loaded even when the unit itself was already loaded, and the result
            // of that load is ignored.
            if (pLoadAddress && this.HasAddress) new AddressBO(_vo.Address).ensureLoaded();
            return true;
        }

        public String getFormattedInstUnitName()
        {
            // Example: name "Ward A" with type "Surgery" gives "Ward A(Surgery)", with no space;
            // with no type, only the name is returned.
            return _vo.InstUnitName + (_vo.Type == null ? "" : "(" + _vo.Type.TypeName + ")");
        }

        // -- DAO metody -- 
        public bool find()
        {
            // The type is swapped for the cached entry only when the store found the record.
            if (InstitutionUnitDO.Instance.find(_vo)) { setLinkedStaticObjects(); return true; }
            return false;
        }

        public bool find(System.Guid pId)
        {
            // Replaces the current value object, so any unsaved changes held in _vo are dropped
            // before the lookup.
            _vo = new InstitutionUnitVO(pId);
            return this.find();
        }

        public bool findByIdNo(InstitutionUnitVO pVo)
        {
            // Works on the passed value object, not on _vo. Its Type is not swapped for the cached
            // entry.
            return TelsaVio.Data.Sql.InstitutionUnitDO.Instance.findByIdNo(pVo);
        }

        public static InstitutionUnitVO findByIdNoWithAddress(string idNo1, string idNo2, string idNo3)
        {
            return TelsaVio.Data.Sql.InstitutionUnitDO.Instance.findByIdNoWithAddress(idNo1, idNo2, idNo3);
        }

        public bool save(UserVO pChangeUser)
        {
            return InstitutionUnitDO.Instance.save(_vo, pChangeUser);
        }

        public static ArrayList list(InstitutionVO pInstitution)
        {
            ArrayList lList = TelsaVio.Data.Sql.InstitutionUnitDO.Instance.list(pInstitution);
            foreach (InstitutionUnitVO lInstUnit in lList)
            {
                // Each unit's Type is swapped for the shared cached entry with the same Id; units
                // with no type keep null.
                if (lInstUnit.Type != null) lInstUnit.Type = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<InstitutionUnitTypeVO, welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<InstitutionUnitTypeVO>>.Instance.GetItemById(lInstUnit.Type.Id);
            }
            return lList;
        }

        public static List<InstitutionUnitVO> ListWithAddresses()
        {
            // Unlike listWithAddress, the returned units keep the Type objects produced by the
            // store.
            return InstitutionUnitDO.Instance.ListWithAddresses();
        }

        public static List<InstitutionUnitVO> ListWithAddresses(Guid pInstitutionId)
        {
            // Cast throws InvalidCastException if the store returns an element that is not an
            // InstitutionUnitVO; types are not swapped here either.
            return TelsaVio.Data.Sql.InstitutionUnitDO.Instance.listWithAddress(new InstitutionVO(pInstitutionId)).Cast<InstitutionUnitVO>().ToList();
        }

        public static ArrayList listWithAddress(InstitutionVO pInstitution)
        {
            ArrayList lList = TelsaVio.Data.Sql.InstitutionUnitDO.Instance.listWithAddress(pInstitution);
            foreach (InstitutionUnitVO lInstUnit in lList)
            {
                if (lInstUnit.Type != null)
                    lInstUnit.Type = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<InstitutionUnitTypeVO, welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<InstitutionUnitTypeVO>>.Instance.GetItemById(lInstUnit.Type.Id);
            }
            return lList;
        }

        public System.Data.DataSet getInstitutionUnitListDS()
        {
            // Passes this unit's own Id to the store query.
            return TelsaVio.Data.Sql.InstitutionUnitDO.Instance.listForInstitutionDS(_vo.Id);
        }

        // -- Interni metody --
        private void setLinkedStaticObjects()
        {
            if (_vo.Type != null) _vo.Type = welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<InstitutionUnitTypeVO, welvolor.dalnetix.Core.Objects.StaticLists.DramerexTypeSL<InstitutionUnitTypeVO>>.Instance.GetItemById(_vo.Type.Id);
        }

        public static DataSet SearchPersons(InstitutionUnitVO pInstUnit, PersonVO personToExclude, List<string> columnList)
        {
            return (TelsaVio.Data.Sql.InstitutionUnitDO.Instance.SearchPersons(pInstUnit, personToExclude, columnList));
        }

    }

}
