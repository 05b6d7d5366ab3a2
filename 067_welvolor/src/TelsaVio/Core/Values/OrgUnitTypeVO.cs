using System;

namespace TelsaVio.Core.Values
{
    /// <summary>
    /// Value object pattern class reference for entity in database table Object type code number.
    /// Table description of this entity is as follows: Organizational unit type.
    /// </summary>
    public class OrgUnitTypeVO : BaseVO
    {
        #region Public overridden properties

        public override string DisplayName
        {
            get
            {
                return this._name;
            }
        }

        #endregion Public overridden properties

        #region Properties

        /// <summary>
        /// OrgUnitTypeName
        /// </summary>
        public String OrgUnitTypeName
        {
            get { return this._name; }
            set { this._name = value; }
        }

        /// <summary>
        /// OrgUnitTypeKind
        /// </summary>
        public String OrgUnitTypeKey
        {
            get { return this._key; }
            set { this._key = value; }
        }

        /// <summary>
        /// OrgUnitType
        /// </summary>
        public OrgUnitVO.OrgUnitType OrgUnitType
        {
            get { return this._type; }
            set { this._type = value; }
        }

        #endregion Properties

        #region Internal data

        private OrgUnitVO.OrgUnitType _type;
        private String _name = "";
        private String _key = "";

        #endregion Internal data

        /// <summary>
        /// Initializes a new instance of the OrgUnitTypeVO class.
        /// </summary>
        public OrgUnitTypeVO()
        { }

        /// <summary>
        /// Initializes a new instance of the OrgUnitTypeVO class with a unique identifier of the object.
        /// </summary>
        /// <param name="pId">
        /// Unique object identifier.
        /// </param>
        public OrgUnitTypeVO(Guid pId)
        {
            this.Id = pId;
        }

        public OrgUnitTypeVO Clone()
        {
            OrgUnitTypeVO type = new OrgUnitTypeVO(this.Id);
            // Copies base state into the new object first, then the type-specific fields are set
            // on top.
            this.Clone(type);
            type.OrgUnitTypeName = this.OrgUnitTypeName;
            type.OrgUnitTypeKey = this.OrgUnitTypeKey;
            type.OrgUnitType = this.OrgUnitType;
            return type;
        }
    }
}
