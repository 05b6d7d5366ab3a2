/*
 * Holds one admin-tool user: login, credentials, contact data, permission flags, audit fields and
 * an attached license.
 */
using System;
using System.ComponentModel;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable()]
    public class UserVO : _BaseVO
    {
        #region Constructors

        public UserVO()
            : base()
        {
        }

        public UserVO(Int32? id)
            : base()
        {
            Id = id;
        }

        #endregion

        #region Properties
        public Int32? Id { get; set; }
        public String Login { get; set; }
        public String Password { get; set; }
        public String Name { get; set; }
        public String Email { get; set; }
        /// <summary>
        /// Nullable, unlike the permission flags below, which default to false.
        /// </summary>
        public Boolean? Active { get; set; }
        public String Note { get; set; }
        public Boolean IsSuperAdmin { get; set; }
        public Boolean CanSeeSQL { get; set; }
        public Boolean CanSeeNote { get; set; }
        public Boolean CanSetLicense { get; set; }
        public Boolean CanSetPrice { get; set; }
        public Boolean? HideFavoriteWarning { get; set; }
        public String AddUser { get; set; }
        public DateTime? AddDate { get; set; }
        public String ChangeUser { get; set; }
        public DateTime? ChangeDate { get; set; }
        /// <summary>
        /// Password and HashedPassword are independent properties; setting one does not change the
        /// other.
        /// </summary>
        public string HashedPassword { get; set; }
        public Guid? CrmUserId { get; set; }
        public DateTime? LastSession { get; set; }

        /// <summary>
        /// Browsable(false) hides License from property grids and designers that honour
        /// System.ComponentModel; code can still read and write it.
        /// </summary>
        [Browsable(false)]
        public ATLicenseVO License { get; set; }

        #endregion
        public override string ToString()
        {
            // Returns Name as is, so an unnamed user converts to null.
            return this.Name;
        }
    }
}
