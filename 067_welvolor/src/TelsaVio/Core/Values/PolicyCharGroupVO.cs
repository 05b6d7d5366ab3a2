/*
 * Ties a character group to a required character count within a password policy, and keeps a
 * back-reference to the owning PasswordPolicyVO.
 */
using System;
using System.Xml.Serialization;

namespace TelsaVio.Core.Values
{
	[Serializable()]
	public class PolicyCharGroupVO : BaseVO
	{
		public PolicyCharGroupVO() :base() 
		{ 
		}

		public PolicyCharGroupVO(Guid pId)
		{
			Id = pId;
		}

		private int _requiredCharacterCount = 0;
		public int RequiredCharacterCount
		{			
			get { return _requiredCharacterCount; }
			set { _requiredCharacterCount = value; }
		}

		private CharGroupVO _charGroup = null;
		public CharGroupVO CharGroup
		{			
			get { return _charGroup; }
			set { _charGroup = value; }
		}

		private PasswordPolicyVO _passwordPolicy = null;
		/// <summary>
		/// PasswordPolicyVO lists these objects in PolicyCharacterGroups. Excluding this
		/// back-reference stops XmlSerializer from following a cycle between the policy and its
		/// groups.
		/// </summary>
		[XmlIgnore]
		public PasswordPolicyVO PasswordPolicy
		{			
			get { return _passwordPolicy; }
			set { _passwordPolicy = value; }
		}

	}
}
