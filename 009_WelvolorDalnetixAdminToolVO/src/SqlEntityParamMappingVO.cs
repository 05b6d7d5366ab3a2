/*
 * Maps one parameter of a SQL entity, pairing an application-side name with a SQL name and SQL
 * type, and links back to the owning SqlEntityVO. Properties are virtual over protected fields,
 * and all start null.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    /// <summary>
    /// Model class for table SqlEntityParamMapping.
    /// </summary>
    [Serializable]
    public class SqlEntityParamMappingVO : _BaseVO
    {
        protected Int32? _Id;

        /// <summary>
        /// Holds a reference to the owning entity object, not its key, so the mapping and the
        /// entity share that object.
        /// </summary>
        protected SqlEntityVO _SqlEntity;

        protected String _AppName;

        protected String _SqlName;

        protected String _SqlType;

        #region Properties

        public virtual Int32? Id
        {
            get { return this._Id; }
            set
            {
                this._Id = value;
            }
        }

        public virtual SqlEntityVO SqlEntity
        {
            get { return this._SqlEntity; }
            set
            {
                this._SqlEntity = value;
            }
        }

        public virtual String AppName
        {
            get { return this._AppName; }
            set
            {
                this._AppName = value;
            }
        }

        public virtual String SqlName
        {
            get { return this._SqlName; }
            set
            {
                this._SqlName = value;
            }
        }

        public virtual String SqlType
        {
            get { return this._SqlType; }
            set
            {
                this._SqlType = value;
            }
        }

        #endregion

        #region Constructors

        public SqlEntityParamMappingVO() : base()
        {

        }

        /// <summary>
        /// Sets the field rather than the virtual Id property, so Id setter overrides are bypassed
        /// here.
        /// </summary>
        public SqlEntityParamMappingVO(Int32? pId) : base()
        {
            this._Id = pId;
        }

        #endregion
    }
}
