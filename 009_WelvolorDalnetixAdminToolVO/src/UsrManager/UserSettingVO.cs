/*
 * Stores one setting for an owner, chosen by a KeyEnum value and kept next to a DbKey string. Name
 * is derived from Key, and only two keys produce a label. Clone(bool) forwards to Clone(bool,
 * Guid) with OwnerId. With pCloneId false, the copy gets a new Id and pUserId as owner, while
 * DbKey and Key are copied in both cases.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
namespace Welvolor.Dalnetix.AdminTool.VO.UsrManager
{
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Setting")]
    public class UserSettingVO : BEVO
    {
        /// <summary>
        /// Members take consecutive implicit values: ContractOOUAgreement is 1,
        /// ContractMandatoryPIN 2, Reserved1 to Reserved7 are 3 to 9, Sync_USER_LAST_CHECKIN 10 and
        /// Sync_USER_LAST_SYNC 11. Inserting a member shifts every later value.
        /// </summary>
        public enum KeyEnum
        {
            Default = 0,
            ContractOOUAgreement,
            ContractMandatoryPIN,
            Reserved1,
            Reserved2,
            Reserved3,
            Reserved4,
            Reserved5,
            Reserved6,
            Reserved7,
            Sync_USER_LAST_CHECKIN,
            Sync_USER_LAST_SYNC
        }

        private KeyEnum _key = KeyEnum.Default;
        private Guid _id = Guid.Empty;
        private Guid _ownerId = Guid.Empty;
        private string _dbKey = string.Empty;

        public UserSettingVO()
        {
        }
        public Guid OwnerId
        {
            get { return _ownerId; }
            set { _ownerId = value; }
        }
        [SynchronizationAttribute]
        public string Name
        {
            get { return autoSettingName(); }
        }
        public string DbKey
        {
            get
            {
                return _dbKey;
            }
            set
            {
                _dbKey = value;
            }
        }
        public KeyEnum Key
        {
            get { return _key; }
            set { _key = value; }
        }
        private string autoSettingName()
        {
            // Default, the reserved keys and both sync keys all reach the default branch and give
            // an empty name.
            switch (_key)
            {
                case KeyEnum.ContractOOUAgreement:
                    return "Must enter OOU";
                case KeyEnum.ContractMandatoryPIN:
                    return "Must enter PIN (RC)";
                default:
                    return string.Empty;
            }
        }
        public UserSettingVO Clone(bool pCloneId, Guid pUserId)
        {
            UserSettingVO loClone = new UserSettingVO();
            if (pCloneId)
            {
                loClone.ValidFrom = this.ValidFrom;
                loClone.ValidTo = this.ValidTo;
            }
            // With pCloneId true, the copy keeps OwnerId and Id and ignores pUserId.
            if (pCloneId)
            {
                loClone.OwnerId = this.OwnerId;
                loClone.Id = this.Id;
            }
            else
            {
                loClone.OwnerId = pUserId;
                loClone.Id = Guid.NewGuid();
            }
            loClone.DbKey = this.DbKey;
            loClone.Key = this.Key;
            return loClone;
        }
        public override AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, OwnerId);
        }
    }
}
