/*
 * Type value in the TenderState group. Its Guid constructor sets Id after the base constructor
 * runs.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
	public class TenderStateVO:TypeVO
	{
        public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
		{
			get
			{
                return TypeVO.TypeGroup.TenderState;
			}
		}

		public TenderStateVO() : base() { }
		public TenderStateVO(Guid pId):base() { Id = pId; }
	}
}
