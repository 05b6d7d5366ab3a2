/*
 * Describes one mobile report user with names, a stored password hash, and active and shared
 * flags. The constructors set the Id and mark the user active. Clone copies every field, including
 * the hash.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.MobileReport
{
    //
    // Summary:
    //     Mobile Report User VO Databean
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    [RequestNamePropertyAttribute("Id")]
    [EntityLocalizableKeyAttribute("Mobile Report User")]
    public class MRUserVO : BEVO
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string PasswordHash { get; set; }

        public string Corporate { get; set; }

        public bool Active { get; set; }

        public bool Shared { get; set; }

        /// <summary>
        /// True only when the hash is neither null nor empty. Example: null gives false, "" gives
        /// false, and " " gives true, so a whitespace-only hash still counts as a password.
        /// </summary>
        public bool HasPassword => PasswordHash != string.Empty && PasswordHash != null;

        public override AtVO Clone(bool pCloneId)
        {
            // The constructor draws a new Guid, which is kept unless pCloneId asks for the
            // original Id.
            MRUserVO mRUserVO = new MRUserVO();
            if (pCloneId)
            {
                mRUserVO.Id = Id;
            }

            mRUserVO.Name = Name;
            mRUserVO.DisplayName = DisplayName;
            mRUserVO.PasswordHash = PasswordHash;
            mRUserVO.Corporate = Corporate;
            mRUserVO.Active = Active;
            mRUserVO.Shared = Shared;

            return mRUserVO;
        }

        public MRUserVO()
        {
            base.Id = Guid.NewGuid();
            Active = true;
        }

        public MRUserVO(Guid pId)
        {
            base.Id = pId;
            Active = true;
        }
    }
}
