/*
 * Holds one local user account row with login data, password dates and a State flag that list code
 * reads and sets. Clone builds a new object and copies the plain fields one at a time.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.LocalSecurity
{
    [Serializable]
    public class LocalUserVO : AtVO, IStateVO
    {
        private State state;

        /// <summary>
        /// This is a public field, not a property, and Clone does not copy it.
        /// </summary>
        public Guid? PasswordExpirationID;

        public State State
        {
            get => state;
            set
            {
                state = value;
            }
        }

        public Guid Id { get; set; }

        public string SortName { get; set; }

        public string Login { get; set; }

        public string Type { get; set; }

        public string OrgUnits { get; set; }

        public DateTime? LastLoginDate { get; set; }

        public int UnsuccessfulLoginCount { get; set; }

        public DateTime? LastPasswordChangeDate { get; set; }

        public DateTime? PasswordExpiryDate { get; set; }

        public string ChangeUser { get; set; }

        public string ExpiryType { get; set; }

        /// <summary>
        /// State and PasswordExpirationID are not copied, so the copy starts with the default State
        /// value. With pCloneId false, the copy's Id also keeps its default Guid value.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            var loLocalUserVO = new LocalUserVO();
            if (pCloneId)
                loLocalUserVO.Id = Id;
            loLocalUserVO.SortName = SortName;
            loLocalUserVO.Login = Login;
            loLocalUserVO.Type = Type;
            loLocalUserVO.OrgUnits = OrgUnits;
            loLocalUserVO.LastLoginDate = LastLoginDate;
            loLocalUserVO.UnsuccessfulLoginCount = UnsuccessfulLoginCount;
            loLocalUserVO.LastPasswordChangeDate = LastPasswordChangeDate;
            loLocalUserVO.PasswordExpiryDate = PasswordExpiryDate;
            loLocalUserVO.ExpiryType = ExpiryType;
            loLocalUserVO.ChangeUser = ChangeUser;
            return loLocalUserVO;
        }
    }
}
