/*
 * Represents an application user: login name, password hash, contact data, the linked person, cost
 * centre allocations, settings, details and schedule days. The class carries both Serializable and
 * DataContract, and under DataContractSerializer only the DataMember members LoginName, UserName
 * and Person are written. Clone gives nested value objects their own Clone calls and rebuilds the
 * settings and cost centre lists element by element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TelsaVio.Core.Values
{
	/// <summary>
	/// Summary description for UserVO.
	/// </summary>
    [Serializable()]
    [DataContract]
	public class UserVO : BaseVO
	{
		#region Constructors, Destructor
		/// <summary>
		/// Constructor of the class.
		/// </summary>
		public UserVO()
		{
		}

		public UserVO(Guid pId) :this()
		{
			this.Id=pId;
		}

		#endregion

		#region Class Members
        private Finance.CostCenterVO _costCenter;
		private string _loginName="";
		private string _pwdHash="";
		
		private string _name="";
		
        private string _email="";
		private string _phone="";
		private string _domainName;
		
		private PersonVO _relPerson;
		
        private UserDetailsVO _details;
		private ScheduleDayVO _firstOpenDay;
		/// <summary>
		/// Both lists start empty rather than null, so callers can iterate or add without a null
		/// check unless a setter assigns null.
		/// </summary>
		private ArrayList _allocatedCostCenters=new ArrayList();
		private ArrayList _userSettings=new ArrayList();
		/// <summary>
		/// Unlike the other strings, _buName and _domainName start as null.
		/// </summary>
		private string _buName=null;
        private ArrayList _HistoricalAllocatedCostCenters = new ArrayList();
		#endregion

		#region Properties
        /// <summary>
        /// Reads the same _name field as UserName, so setting UserName also changes DisplayName.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return this._name;
            }
        }
		[IncludeInVOCompare]
		public Finance.CostCenterVO CostCenter
		{
			get {return this._costCenter;}
			set {this._costCenter=value;}
		}
		[IncludeInVOCompare]
        [DataMember]
		public string LoginName
		{
			get {return this._loginName;}
			set {this._loginName=value;}
		}
		[IncludeInVOCompare]
		public string PasswordHash
		{
			get {return this._pwdHash;}
			set {this._pwdHash=value;}
		}
		
        [IncludeInVOCompare]
        [DataMember]
        public string UserName
		{
			get {return this._name;}
			set {this._name=value;}
		}
		[IncludeInVOCompare]
		public string Email
		{
			get {return this._email;}
			set {this._email=value;}
		}
		[IncludeInVOCompare]
		public string Phone
		{
			get {return this._phone;}
			set {this._phone=value;}
		}
		[IncludeInVOCompare]
		public string DomainName
		{
			get {return this._domainName;}
			set {this._domainName=value;}
		}
		[IncludeInVOCompare]
        [DataMember]
		public PersonVO Person
		{
			get {return this._relPerson;}
			set {this._relPerson=value;}
		}
		[IncludeInVOCompare]
		public UserDetailsVO Details
		{
			get {return this._details;}
			set {this._details=value;}
		}

        [IncludeInVOCompare]
        public ScheduleDayVO FirstOpenDay
        {
            get { return this._firstOpenDay; }
            set { this._firstOpenDay = value; }
        }
        public List<ScheduleDayVO> Days { get; set; }

		#endregion

		#region User Flags
		
        /// <summary>
        /// Enumerator defining the organization level the user belongs to.
        /// </summary>
        public enum UserOrgLevelEnum
		{
			/// <summary>
			/// Each level is a distinct bit, so levels combine with bitwise OR and are tested with
			/// AND: AREAMANAGER | HQ is 0x0A, and 0x0A &amp; BUM is 0. The enum has no Flags
			/// attribute, so ToString on a combined value prints the number rather than the names.
			/// </summary>
			REPRESENTATIVE = 0x01, // user belongs to sales representatives team
			AREAMANAGER   = 0x02, // user belongs to area manager team
			BUM           = 0x04,  // user belongs to business unit management team
			HQ            = 0x08,  // user belongs to hq team
			CALLCENTRUM   = 0x010,  // user belongs to call centrum team
			MEDICALADVISOR  = 0x020, // user belongs to medical advisor team
			ASSISTENT  = 0x040,  // user belongs to assistent team
			DOCTOR  = 0x080,  // user belongs to doctor team (users only, no doctors matching users!)
            PRODUCTMANAGER = 0x0100,  // user belongs to product manager team
            COUNTRYMAN = 0x0200,  // user belongs to coutry man team
            KAM = 0x0400

		}
		#endregion
		[IncludeInVOCompare]
		public ArrayList AllocatedCostCenters
		{
			get {return this._allocatedCostCenters;}
			set {this._allocatedCostCenters=value;}
		}

		[IncludeInVOCompare]
		public ArrayList UserSettings
		{
			get {return this._userSettings;}
			set {this._userSettings=value;}
		}
		public string BUName
		{
			get {return this._buName;}
			set {this._buName=value;}
		}

        /// <summary>
        /// Fixed at 90 for every user. The setter ignores its value, so neither assignment nor
        /// deserialization changes it.
        /// </summary>
        public override int BeTypeNumber
        {
            get
            {
                return 90;
            }
            set
            {

            }
        }

        public ArrayList HistoricalAllocatedCostCenters
        {
            get { return this._HistoricalAllocatedCostCenters; }
            set { this._HistoricalAllocatedCostCenters = value; }
        }

        public UserVO Clone()
		{
			UserVO uvo = new UserVO();
			base.Clone(uvo);
			// Nested value objects are cloned only when present; a null stays null in the copy.
			if (this.CostCenter!=null)
			{
				uvo.CostCenter=this.CostCenter.Clone();
			}
			if (this.Details!=null)
			{
				uvo.Details=this.Details.Clone();
			}
			uvo.Email=this.Email;
			uvo.LoginName=this.LoginName;
			uvo.PasswordHash=this.PasswordHash;
			uvo.DomainName=this.DomainName;
			uvo.Phone=this.Phone;
			if (this.Person!=null)
			{
				uvo.Person=this.Person.Clone();
			}
			uvo.UserName=this.UserName;
			// If the source list is null, this block is skipped and the copy keeps the empty list
			// from its field initializer. Every element must be a UserSettingVO, because the
			// foreach casts it and any other type throws InvalidCastException.
			if (this._userSettings!=null)
			{
				uvo._userSettings=new ArrayList();
				foreach(UserSettingVO usvo in this._userSettings)
				{
					uvo._userSettings.Add(usvo.Clone());
				}
			}
			if (this._allocatedCostCenters!=null)
			{
				uvo._allocatedCostCenters=new ArrayList();
				// Every element here must be a BERelationCCALLOCVO, or the foreach cast throws
				// InvalidCastException.
				foreach(BERelationCCALLOCVO ccalloc in this._allocatedCostCenters)
				{
					uvo._allocatedCostCenters.Add(ccalloc.Clone());
				}
			}
            if (this.FirstOpenDay != null)
            {
                uvo.FirstOpenDay = this.FirstOpenDay.Clone();
            }
			return uvo;
		}

	}
}
