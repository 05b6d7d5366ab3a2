/*
 * Holds additional data for one user: personal, car licence and credit card numbers, a photo, a
 * note, a start date and a link back to the UserVO. UserVO.Clone relies on Clone here to copy a
 * user's details.
 */
using System;

namespace TelsaVio.Core.Values
{
	/// <summary>
	/// Summary description for UserDetailsVO.
	/// </summary>
	[Serializable()]
	public class UserDetailsVO : BaseVO
	{
		#region Constructors, Destructor
		/// <summary>
		/// Constructor of the class.
		/// </summary>
		public UserDetailsVO()
		{
		}
		public UserDetailsVO(Guid pId) :this()
		{
			this.Id=pId;
		}
		#endregion

		#region Class Members
		private UserVO _user;
		private BinaryDataVO _photo;
		private string _persNo="";
		private string _carLicenceNo="";
		private string _creditCardNo="";
		#endregion

		#region Properties
		[IncludeInVOCompare]
		public string PersonalNo
		{
			get {return this._persNo;}
			set {this._persNo=value;}
		}
		[IncludeInVOCompare]
		public string CarLicenceNo
		{
			get {return this._carLicenceNo;}
			set {this._carLicenceNo=value;}
		}
		[IncludeInVOCompare]
		public string CreditCardNo
		{
			get {return this._creditCardNo;}
			set {this._creditCardNo=value;}
		}
		public UserVO User
		{
			get {return this._user;}
			set {this._user=value;}
		}
		[IncludeInVOCompare]
		public BinaryDataVO Photo
		{
			get {return this._photo;}
			set {this._photo=value;}
		}

        public string Note { get; set; }

        public DateTime StartDate { get; set; }
		#endregion

		/// <summary>
		/// Copies the three number strings and assigns the same User reference, so the original and
		/// the copy point at one UserVO. The Photo gets its own Clone call only when it is set; a
		/// null photo stays null.
		/// </summary>
		public UserDetailsVO Clone()
		{
			UserDetailsVO udvo = new UserDetailsVO();
			base.Clone(udvo);
			udvo.CarLicenceNo=this.CarLicenceNo;
			udvo.CreditCardNo=this.CreditCardNo;
			udvo.PersonalNo=this.PersonalNo;
			udvo.User=this.User;
			if (this.Photo!=null)
			{
				udvo.Photo=this.Photo.Clone();
			}
			return udvo;
		}
	}
}
