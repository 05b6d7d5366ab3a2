/*
 * Describes one SQL entity: the application entity element it belongs to, a change type, and a
 * data version string. Properties are virtual over protected fields, and all start null.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    /// <summary>
    /// Model class for table SqlEntity.
    /// </summary>
    [Serializable]
    public class SqlEntityVO : _BaseVO
    {
        protected Int32? _Id;

        protected AppEntityElementVO _AppEntity;

        protected ChangeTypeVO _ChangeType;

        /// <summary>
        /// Stored as text, so any version ordering is left to the code that reads it.
        /// </summary>
        protected String _DataVersion;

        #region Properties

        public virtual Int32? Id
        {
            get { return this._Id; }
            set
            {
                this._Id = value;
            }
        }

        public virtual AppEntityElementVO AppEntity
        {
            get { return this._AppEntity; }
            set
            {
                this._AppEntity = value;
            }
        }

        public virtual ChangeTypeVO ChangeType
        {
            get { return this._ChangeType; }
            set
            {
                this._ChangeType = value;
            }
        }

        public virtual String DataVersion
        {
            get { return this._DataVersion; }
            set
            {
                this._DataVersion = value;
            }
        }

        #endregion

        #region Constructors

        public SqlEntityVO() : base()
        {

        }

        /// <summary>
        /// Assigns _Id directly, skipping the virtual Id setter.
        /// </summary>
        public SqlEntityVO(Int32? pId) : base()
        {
            this._Id = pId;
        }

        #endregion
    }
}
