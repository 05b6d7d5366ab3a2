/*
 * Names a pharmacy chain and gives it an integer code; DisplayName returns the chain name.
 */
using System;

namespace TelsaVio.Core.Values
{
	public class PharmacyChainVO : BaseVO
	{

		private int _code;
		private string _name = "";

		public PharmacyChainVO() : base()
		{ }

		public PharmacyChainVO(Guid pId)
		{
			Id = pId;
		}

		public override string DisplayName => _name;

		public string ChainName
		{
			get { return _name; }
			set { _name = value; }
		}

		public int Code
		{
			get { return _code; }
			set { _code = value; }
		}

		/// <summary>
		/// Copies only Id, ChainName and Code into a new instance. Unlike PersonVO.Clone, it does
		/// not call the base Clone overload.
		/// </summary>
		public PharmacyChainVO Clone()
		{
			return new PharmacyChainVO()
			{
				Id = this.Id,
				ChainName = this.ChainName,
				Code = this.Code,
			};

		}


	}
}
