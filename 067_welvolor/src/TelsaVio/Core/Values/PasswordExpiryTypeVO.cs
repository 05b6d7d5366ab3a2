using System;

namespace TelsaVio.Core.Values
{
    /// <summary>
    /// Value object pattern class reference for entity in database table PASSWORDEXPIRYTYPE.
    /// Table description of this entity is as follows: Password expiry user interface types.
    /// </summary>
    public class PasswordExpiryTypeVO : TypeVO
    {

        #region Public overridden properties

        /// <summary>
        /// Type entry in the PasswordExpiry group.
        /// </summary>
        public override TypeVO.TypeGroup Group
        {
            get { return TypeVO.TypeGroup.PasswordExpiry; }
        }

        #endregion Public overridden properties

        #region Constants

        /// <summary>
        /// Password expiry types.
        /// </summary>
        public enum PasswordExpiryTypes : byte
        {

            /// <summary>
            /// None password expiry type.
            /// </summary>
            None = 0,

            /// <summary>
            /// Server password expiry type.
            /// </summary>
            Server = 2
        }

        #endregion Constants

        #region Public properties

        public PasswordExpiryTypeVO.PasswordExpiryTypes PasswordExpiryType
        {
            get
            {
                // Any key other than SERVERPASSWORDEXPIRY, including null, gives None.
                if (TypeKey == "SERVERPASSWORDEXPIRY")
                {
                    return PasswordExpiryTypeVO.PasswordExpiryTypes.Server;
                }
                else
                {
                    return PasswordExpiryTypeVO.PasswordExpiryTypes.None;
                }
            }
        }

        public Boolean IsEzenServerExpiryType
        {
            get
            {
                // Unlike PasswordExpiryType, this throws when TypeKey is null.
                return TypeKey.Equals("SERVERPASSWORDEXPIRY");
            }
        }

        #endregion Public properties

        /// <summary>
        /// Initializes a new instance of the PasswordExpiryTypeVO class.
        /// </summary>
        public PasswordExpiryTypeVO()
        { }

        /// <summary>
        /// Initializes a new instance of the PasswordExpiryTypeVO class with a unique identifier of the object.
        /// </summary>
        /// <param name="pId">
        /// Unique object identifier.
        /// </param>
        public PasswordExpiryTypeVO(Guid pId)
        {
            Id = pId;
        }

    }
}
