/*
 * Maps one type-group row: name, key, change date, changing user and flag. Every property is
 * virtual over a protected field and starts null. TypeVO instances point to a group through their
 * TypeGroup property.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    /// <summary>
    /// Model class for table TypeGroup.
    /// </summary>
    [Serializable]
    public class TypeGroupVO : _BaseVO
    {
        protected Int32? _Id;

        protected String _Name;

        /// <summary>
        /// Key and Name are separate strings, and nothing here keeps them unique or related.
        /// </summary>
        protected String _Key;

        /// <summary>
        /// Nullable, so a group that has never changed keeps a null date rather than
        /// DateTime.MinValue.
        /// </summary>
        protected DateTime? _ChangeDate;

        protected String _ChangeUser;

        protected String _Flag;

        #region Properties

        public virtual Int32? Id
        {
            get { return this._Id; }
            set
            {
                this._Id = value;
            }
        }

        public virtual String Name
        {
            get { return this._Name; }
            set
            {
                this._Name = value;
            }
        }

        public virtual String Key
        {
            get { return this._Key; }
            set
            {
                this._Key = value;
            }
        }

        public virtual DateTime? ChangeDate
        {
            get { return this._ChangeDate; }
            set
            {
                this._ChangeDate = value;
            }
        }

        public virtual String ChangeUser
        {
            get { return this._ChangeUser; }
            set
            {
                this._ChangeUser = value;
            }
        }

        public virtual String Flag
        {
            get { return this._Flag; }
            set
            {
                this._Flag = value;
            }
        }

        #endregion

        #region Constructors

        public TypeGroupVO() : base()
        {

        }

        /// <summary>
        /// Stores the id in the field, so an override of the Id setter does not run at
        /// construction.
        /// </summary>
        public TypeGroupVO(Int32? pId) : base()
        {
            this._Id = pId;
        }

        #endregion
    }
}
