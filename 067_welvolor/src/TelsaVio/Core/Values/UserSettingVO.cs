/*
 * Stores one per-user setting as a key/value pair, where the key is a KeyEnum member and the value
 * is a string, tied to its owner through OwnerId. DbKey keeps a separate string key alongside the
 * enum key. DisplayName and ToString render the pair as "Key=Value".
 */
using System;

namespace TelsaVio.Core.Values
{
	/// <summary>
	/// Summary description for UserSettingVO.
	/// </summary>
	public class UserSettingVO : BaseVO
	{
		/// <summary>
		/// Default is 0 and each later member counts up by one, so ContractOOUAgreement is 1 and
		/// FilterPrivatePersonByTypedText is 14. Inserting a member shifts the number of every
		/// member after it.
		/// </summary>
		public enum KeyEnum
		{
			Default=0,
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
            Sync_USER_LAST_SYNC,
            Planner_UseOnlyTG,
            APP_USERSETTING_PERSON_SHOWCODENAME,
            FilterPrivatePersonByTypedText
		}

		#region Constructors, Destructor
		/// <summary>
		/// Constructor of the class.
		/// </summary>
		public UserSettingVO()
		{
		}

		public UserSettingVO(Guid pId) :this()
		{
			this.Id=pId;
		}
		#endregion

		#region Class Members
        private BERelationVO.UpdateStatusEnum _updateStatus;
        public BERelationVO.UpdateStatusEnum UpdateStatus
        {
            get { return _updateStatus; }
            set { _updateStatus = value; }
        }

        private Guid _ownerId = Guid.Empty;

		private string _dbKey=string.Empty;
		private KeyEnum _key;
		private string _value=string.Empty;
        private string uniqueName = string.Empty;
		#endregion

		#region Properties

		public Guid OwnerId
		{
			get {return this._ownerId;}
			set {this._ownerId=value;}
		}
		public string DbKey
		{
			get {return this._dbKey;}
			set {this._dbKey=value;}
		}
		[IncludeInVOCompare]
		public KeyEnum Key
		{
			get {return this._key;}
			set {this._key=value;}
		}
		[IncludeInVOCompare]
		public string Value
		{
			get {return this._value;}
			set {this._value=value;}
		}
		public override string DisplayName
		{
			get
			{
				// The key is formatted by its enum name, so Key Planner_UseOnlyTG with Value "1"
				// displays as "Planner_UseOnlyTG=1".
				return string.Format("{0}={1}",this._key,this._value);
			}
		}

		#endregion
		public string UniqueName
		{
			get
			{
				return uniqueName;
			}
			set
			{
				uniqueName = value;
			}
		}
		public override string ToString()
		{
			return this.DisplayName;
		}
		/// <summary>
		/// Builds a fresh instance, lets base.Clone fill in the base state, then copies owner, both
		/// keys and the value. A Guid, an enum and strings cannot be changed in place, so the copy
		/// shares nothing mutable with this one through these fields.
		/// </summary>
		public UserSettingVO Clone()
		{
			UserSettingVO usvo = new UserSettingVO();
			base.Clone(usvo);
			usvo.OwnerId=this.OwnerId;
			usvo.DbKey=this.DbKey;
			usvo.Key=this.Key;
			usvo.Value=this.Value;

			return usvo;
		}
	}
}
