/*
 * Maps one type row that belongs to a type group, with its own name, key, change audit fields and
 * flag. Every property is virtual over a protected field and starts null, including the group
 * link.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    /// <summary>
    /// Model class for table Type.
    /// </summary>
    [Serializable]
    public class TypeVO : _BaseVO
    {
        protected Int32? _Id;

        /// <summary>
        /// Holds the group object itself, so several types can share one TypeGroupVO instance.
        /// </summary>
        protected TypeGroupVO _TypeGroup;

        protected String _Name;

        /// <summary>
        /// Nothing here checks that Key is unique within its group.
        /// </summary>
        protected String _Key;

        protected DateTime? _ChangeDate;

        protected String _ChangeUser;

        /// <summary>
        /// Free text; this class gives it no meaning.
        /// </summary>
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

        public virtual TypeGroupVO TypeGroup
        {
            get { return this._TypeGroup; }
            set
            {
                this._TypeGroup = value;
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

        public TypeVO() : base()
        {

        }

        /// <summary>
        /// Sets _Id directly, skipping any overridden Id setter.
        /// </summary>
        public TypeVO(Int32? pId) : base()
        {
            this._Id = pId;
        }

        #endregion
    }
}
