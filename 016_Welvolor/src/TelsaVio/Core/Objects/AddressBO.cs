/*
 * Wraps one AddressVO and routes its persistence through the AddressDO singleton, which does the
 * save, delete, find and list work. After a successful find, the linked address type and geo unit
 * are swapped for the entries with the same id held by DramerexTypeSL and GeoUnitSL. The remaining
 * instance methods only read the wrapped values to build display text. The static members pass
 * straight through to AddressDO.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using TelsaVio.Core.Values;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Objects.StaticLists;

namespace TelsaVio.Core.Objects
{
    public class AddressBO : IBusinessObject
    {
        private AddressVO _vo = new AddressVO();

        public AddressBO() { } // Empty constructor required for serialization
        public AddressBO(Guid pId) { _vo = new AddressVO(pId); }
        public AddressBO(AddressVO pVO) { _vo = (pVO == null) ? new AddressVO() : pVO; }

        #region IBusinessObject Members

        public AddressVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public bool IsNew { get { return _vo.IsNew; } }
        public bool IsLoaded { get { return _vo.IsLoaded; } }

        /// <summary>
        /// A new object returns false without any lookup, and an already loaded one returns true.
        /// Otherwise the result of find decides, and find also refreshes the linked type and
        /// district.
        /// </summary>
        public bool ensureLoaded()
        {
            if (_vo.IsNew) return false;
            if (!_vo.IsLoaded)
                if (!find())
                    return false;
            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns an empty string when no geo unit is linked. An unloaded unit is fetched by its
        /// id from GeoUnitSL and stored back into the VO in place of the unloaded reference.
        /// </summary>
        public string getDistrictName() 
        {
            if (_vo.GeoUnit == null)
                return "";

            if (!_vo.GeoUnit.IsLoaded)
                _vo.GeoUnit = GeoUnitSL.Instance.getDistrictById(_vo.GeoUnit.Id);

            return _vo.GeoUnit.GeoUnitName; 
        }

        public string getAddressName()
        {
            return _vo.PrintName;
        }

        public string getFormattedAddress()
        {
            string lRes = _vo.AddressLine1;

            if (!_vo.AddressLine2.Equals(""))
                lRes = lRes + "\n" + _vo.AddressLine2;

            if (!_vo.AddressLine3.Equals(""))
                lRes = lRes + "\n" + _vo.AddressLine3;

            if (!_vo.Zip.Equals(""))
                lRes = lRes + "\n" + _vo.Zip;

            if (!_vo.City.Equals(""))
                lRes = lRes + "\n" + _vo.City;
             
            return lRes;
        }

        /// <summary>
        /// Lists each non-empty phone with its caption, separated by newlines. With only PhoneWork1
        /// "111" and PhoneCell "222" set, the result is "Work (1):111\nCellPhone:222". When no
        /// phone is set, the result is an empty string.
        /// </summary>
        public string getFormattedPhones()
        {
            StringBuilder str = new StringBuilder();

            appendStringWithValue(str, "Work (1):", _vo.PhoneWork1, "\n");
            appendStringWithValue(str, "Work (2):", _vo.PhoneWork2, "\n");
            appendStringWithValue(str, "Work (3):", _vo.PhoneWork3, "\n");
            appendStringWithValue(str, "Home:", _vo.PhoneHome, "\n");
            appendStringWithValue(str, "CellPhone:", _vo.PhoneCell, "\n");
            appendStringWithValue(str, "Fax (Work):", _vo.FaxWork, "\n");

            return str.ToString();
        }

        public bool save(UserVO pChangeUser)
        {
            return AddressDO.Instance.save(_vo, pChangeUser);
        }

        public bool delete(UserVO pChangeUser)
        {
            return AddressDO.Instance.delete(_vo, pChangeUser);
        }

        /// <summary>
        /// Replaces the current values with a fresh VO that carries only the id before loading, so
        /// any unsaved edits are dropped.
        /// </summary>
        public bool find(Guid pId)
        {
            _vo = new AddressVO(pId);
            return find();
        }

        public bool find()
        {
            if (AddressDO.Instance.find(_vo))
            {
                setLinkedStaticObjects();
                return true;
            }
            return false;
        }

        private void setLinkedStaticObjects()
        {
            if (_vo.Type != null)
            {
                _vo.Type = DramerexTypeSL<AddressTypeVO>.Instance.GetItemById(_vo.Type.Id);
            }
            if (_vo.GeoUnit != null)
            {
                _vo.GeoUnit = GeoUnitSL.Instance.getDistrictById(_vo.GeoUnit.Id);
            }
        }
        #endregion
    
        #region Private

        /// <summary>
        /// Adds the separator only when the builder already holds text, so the result never starts
        /// with a newline. Empty values are skipped entirely.
        /// </summary>
        private void appendStringWithValue(StringBuilder pString, string pCaption, string pValue, string pSeparator)
        {
            if (!pValue.Equals(""))
            {
                pString.Append(pString.Length == 0 ? "" : pSeparator).Append(pCaption).Append(pValue);
            }
        }

        #endregion
        
        #region static

        public static List<AddressVO> ListForUsers()
        {
            return AddressDO.Instance.ListForUsers(); 
        }


        /// <summary>
        /// Връща всички актуални адреси
        /// </summary>
        public static List<AddressVO> List()
        {
            return AddressDO.Instance.List();
        }

        /// <summary>
        /// Използва се за синхронизиране
        /// </summary>
        public static bool SyncSave(DataRow pRow)
        {
            return AddressDO.Instance.SyncSave(pRow);    
        }

        /// <summary>
        /// Проверка дали даден адрес е таг за даден потребител
        /// </summary>
        public static bool IsInUserTags(Guid userId, Guid addressId)
        {
            return AddressDO.Instance.IsInUserTags(userId, addressId);
        }
        #endregion
    }

}
