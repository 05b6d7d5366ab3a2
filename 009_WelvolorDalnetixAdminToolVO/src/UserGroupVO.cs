/*
 * Links one user to one group, holding both objects, with a nullable add date. The link's own Id,
 * User and Group are virtual over protected fields.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    /// <summary>
    /// Model class for table UserGroup.
    /// </summary>
    [Serializable]
    public class UserGroupVO : _BaseVO
    {
        protected Int32? _Id;

        protected UserVO _User;

        /// <summary>
        /// Holds a GroupVO reference; changing that group through either object changes the same
        /// instance.
        /// </summary>
        protected GroupVO _Group;
        #region Properties

        public virtual Int32? Id
        {
            get { return this._Id; }
            set
            {
                this._Id = value;
            }
        }

        public virtual UserVO User
        {
            get { return this._User; }
            set
            {
                this._User = value;
            }
        }

        public virtual GroupVO Group
        {
            get { return this._Group; }
            set
            {
                this._Group = value;
            }
        }

        /// <summary>
        /// An auto-property, so unlike the others it has no protected field that subclasses could
        /// write directly.
        /// </summary>
        public virtual DateTime? AddDate { get; set; }

        #endregion

        #region Constructors

        public UserGroupVO()
            : base()
        {

        }

        public UserGroupVO(Int32? pId)
            : base()
        {
            this._Id = pId;
        }

        #endregion
    }
}
