/*
 * Holds one workplace value object and routes lookup, saving, the primary flag, deletion, merging
 * and listing to the shared WorkplaceDO instance. A successful find swaps specialization and
 * position references for static-list entries. ensureLoaded can then load the linked person,
 * institution, address or unit through their own business objects. The name helpers return empty
 * strings when a linked part is missing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Spring.Objects.Factory;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects
{
    public class WorkplaceBO : IBusinessObject
    {
        /// <summary>
        /// Null until IsPrimary first asks the data layer; nothing in this class clears it, so that
        /// first answer is kept for this object's lifetime.
        /// </summary>
        private System.Nullable<bool> _isPrimary;
        /// <summary>
        /// Starts as an empty value object so members reading _vo work on an instance built with
        /// the parameterless constructor.
        /// </summary>
        private WorkplaceVO _vo = new WorkplaceVO();

        public WorkplaceBO() { }
        public WorkplaceBO(Guid pId) { _vo = new WorkplaceVO(pId); }
        public WorkplaceBO(WorkplaceVO pVO) { _vo = pVO == null ? new WorkplaceVO() : pVO; }

        public WorkplaceVO Values { get { return _vo; } set { _vo = value; } }
        public IValueObject ValuesVO { get { return _vo; } }
        public bool IsNew { get { return _vo.IsNew; } }
        public bool IsLoaded { get { return _vo.IsLoaded; } }
        /// <summary>
        /// Counts only a unit that is not new and has a Type; a new unit with a type still yields
        /// false.
        /// </summary>
        public bool HasInstitutionUnit { get { return _vo.InstitutionUnit != null && !_vo.InstitutionUnit.IsNew && _vo.InstitutionUnit.Type != null; } }
        public bool HasPosition { get { return _vo.Position != null && !_vo.Position.IsNew; } }
        public bool HasDistrict { get { return _vo.Address != null && _vo.Address.GeoUnit != null && !_vo.Address.GeoUnit.IsNew; } }
        public bool HasSpecialization { get { return _vo.Specialization1 != null; } }

        public bool ensureLoaded() { return ensureLoaded(false, false, false, false); }
        /// <summary>
        /// A new workplace returns false without a lookup, and an already loaded one skips find.
        /// The linked loads run only after the workplace itself is loaded, their results are
        /// ignored, and the person is loaded with all its own flags off.
        /// </summary>
        public bool ensureLoaded(bool loadPerson, bool loadInstitution, bool loadAddress, bool loadInstitutionUnit)
        {
            if (_vo.IsNew) return false;
            if (!_vo.IsLoaded && !find()) return false;
            if (loadPerson) new PersonBO(_vo.Person).ensureLoaded(false, false, false);
            if (loadInstitution) new InstitutionBO(_vo.Institution).ensureLoaded();
            if (loadAddress) new AddressBO(_vo.Address).ensureLoaded();
            if (loadInstitutionUnit) new InstitutionUnitBO(_vo.InstitutionUnit).ensureLoaded();

            return true;
        }
        public string getFormattedInstitutionName()
        {
            if (_vo.Institution == null) return "";
            // For example PrintName "Clinic" and unit name "Ward" give "Clinic - Ward"; an absent
            // or empty unit name leaves just "Clinic".
            return _vo.Institution.PrintName + (_vo.InstitutionUnit != null && !_vo.InstitutionUnit.InstUnitName.Equals("") ? " - " + _vo.InstitutionUnit.InstUnitName : "");
        }
        public string getDistrictName()
        {
            if (_vo.Address == null || _vo.Address.GeoUnit == null) return "";

            // An unloaded GeoUnit is replaced in the address itself by the district with the same
            // id, so later calls reuse it.
            if (!_vo.Address.GeoUnit.IsLoaded)
                _vo.Address.GeoUnit = GeoUnitSL.Instance.getDistrictById(_vo.Address.GeoUnit.Id);

            return _vo.Address.GeoUnit.GeoUnitName;
        }
        public string getAddressName()
        {
            if (_vo.Address == null) return "";
            return _vo.Address.PrintName;
        }

        public string GetAddressCityName()
        {
            if (_vo.Address == null)
                return string.Empty;

            return _vo.Address.City;
        }


        /// <summary>
        /// Only 1, 2 and 3 pick a specialization; any other number, like a missing slot, gives an
        /// empty string.
        /// </summary>
        public string getSpecializationName(byte specNo)
        {
            switch (specNo)
            {
                case 1: if (_vo.Specialization1 == null) return ""; return _vo.Specialization1.SpecializationName;
                case 2: if (_vo.Specialization2 == null) return ""; return _vo.Specialization2.SpecializationName;
                case 3: if (_vo.Specialization3 == null) return ""; return _vo.Specialization3.SpecializationName;
                default: return "";
            }
        }
        public string getSpecializationNames()
        {
            string return_ = "";
            // Separators go only between present names: with slots 1 and 3 filled the result is
            // name1, a newline, then name3.
            if (_vo.Specialization1 != null) return_ += (return_.Equals("") ? "" : "\n") + _vo.Specialization1.SpecializationName;
            if (_vo.Specialization2 != null) return_ += (return_.Equals("") ? "" : "\n") + _vo.Specialization2.SpecializationName;
            if (_vo.Specialization3 != null) return_ += (return_.Equals("") ? "" : "\n") + _vo.Specialization3.SpecializationName;

            return return_;
        }

        public bool save(UserVO pChangeUser)
        {
            return WorkplaceDO.Instance.save(_vo, pChangeUser);
        }
        /// <summary>
        /// Discards the current value object, including any unsaved changes, and looks up a fresh
        /// one holding only this id.
        /// </summary>
        public bool find(Guid pId) { _vo = new WorkplaceVO(pId); return find(); }
        public bool find()
        {
            if (WorkplaceDO.Instance.find(_vo, true))
            {
                setLinkedStaticObjects();
                return true;
            }
            return false;
        }
        public bool setPrimary(UserVO pChangeUser) { return WorkplaceDO.Instance.setPrimary(_vo, pChangeUser); }
        public bool delete(UserVO pChangeUser)
        {
            return WorkplaceDO.Instance.delete(_vo, pChangeUser);
        }
        public static System.Collections.Generic.List<WorkplaceVO> List() { return WorkplaceDO.Instance.List(); }
        public static System.Collections.Generic.List<WorkplaceVO> ListWithAddresses() { return WorkplaceDO.Instance.ListWithAddresses(); }
        public static System.Collections.Generic.List<WorkplaceVO> ListByIds(Guid? pPersonId, Guid? pInstitutionId, Guid? pInstUnitId)
        {
            return WorkplaceDO.Instance.ListByIds(pPersonId, pInstitutionId, pInstUnitId);
        }


        /// <summary>
        /// Each present specialization is replaced by the static-list entry with its id; the
        /// position is replaced only when it is saved and not yet loaded.
        /// </summary>
        private void setLinkedStaticObjects()
        {
            if (_vo.Specialization1 != null) _vo.Specialization1 = SpecializationSL.Instance.getItemById(_vo.Specialization1.Id);
            if (_vo.Specialization2 != null) _vo.Specialization2 = SpecializationSL.Instance.getItemById(_vo.Specialization2.Id);
            if (_vo.Specialization3 != null) _vo.Specialization3 = SpecializationSL.Instance.getItemById(_vo.Specialization3.Id);
            if (HasPosition && !_vo.Position.IsLoaded) _vo.Position = PositionSL.Instance.getItemById(_vo.Position.Id);
        }

        public bool IsPrimary()
        {
            if (!_isPrimary.HasValue)
                _isPrimary = WorkplaceDO.Instance.IsPrimary(this.Values);
            return _isPrimary.Value;
        }

        public static List<WorkplaceVO> ListForUsers()
        {
            return WorkplaceDO.Instance.ListForUsers();
        }

        public void MergeWith(WorkplaceVO deadWpl)
        {
            WorkplaceDO.Instance.MergeWith(this.Values, deadWpl);
        }

        public static bool SyncSave(DataRow pRow)
        {
            return WorkplaceDO.Instance.SyncSave(pRow);
        }
    }
}
