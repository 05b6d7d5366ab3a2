/*
 * Holds one CoGroupboxVO, exposed typed and as IValueObject, and delegates to the CoGroupboxDO
 * singleton. The singleton lists group boxes by contract type and date or by type Ids, and finds a
 * matching group box.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core;
using welvolor.dalnetix.Data.Sql.Finance.Contract;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values.Finance.Contract;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract
{
	public class CoGroupboxBO : IBusinessObject
	{
		private CoGroupboxVO _vo = new CoGroupboxVO();

		public CoGroupboxBO()
		{
		}

		public CoGroupboxBO(Guid pId)
		{
			_vo = new CoGroupboxVO(pId);
		}

		public CoGroupboxVO Values
		{
			get { return _vo; }
			set { _vo = value; }
		}

		public IValueObject ValuesVO
		{
			get { return _vo; }
		}

		public static List<CoGroupboxVO> ListGroupboxesForCoType(CoTypeVO pCoType, DateTime pDateValid)
		{
			return CoGroupboxDO.Instance.ListGroupboxesForCoType(pCoType, pDateValid);
		}

        public static List<CoGroupboxVO> listForTypes(List<Guid> pTypes)
        {
            return CoGroupboxDO.Instance.listForTypes(pTypes);
        }

        public CoGroupboxVO Find(CoGroupboxVO pGB)
		{
			return CoGroupboxDO.Instance.Find(pGB);
		}

		/// <summary>
		/// Reports only whether CoGroupboxDO finds a match for the held value object. The found
		/// object is discarded and _vo is left unchanged, so use Find(pGB) when the match itself is
		/// needed.
		/// </summary>
		public bool Find()
		{
			if (CoGroupboxDO.Instance.Find(_vo) != null)
			{
				return true;
			}
			return false;
		}
	}
}
