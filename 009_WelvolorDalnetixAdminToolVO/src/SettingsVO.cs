/*
 * Maps one key/value setting with a description onto the inherited base model. Each property is
 * virtual and backed by a protected field.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    /// <summary>
    /// Model class for table Settings.
    /// </summary>
    [Serializable]
    public class SettingsVO : _BaseVO
    {
        /// <summary>
        /// Subclasses can read and write these fields directly, without going through any
        /// overridden property.
        /// </summary>
        protected Int32? _Id;

        protected String _Key;

        protected String _Value;

        protected String _Description;

        #region Properties

        public virtual Int32? Id
        {
            get { return this._Id; }
            set
            {
                this._Id = value;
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

        public virtual String Value
        {
            get { return this._Value; }
            set
            {
                this._Value = value;
            }
        }

        public virtual String Description
        {
            get { return this._Description; }
            set
            {
                this._Description = value;
            }
        }

        #endregion

        #region Constructors

        public SettingsVO() : base()
        {

        }

        /// <summary>
        /// Writes the field directly, so an override of the Id setter does not run during
        /// construction.
        /// </summary>
        public SettingsVO(Int32? pId) : base()
        {
            this._Id = pId;
        }

        #endregion
    }
}
