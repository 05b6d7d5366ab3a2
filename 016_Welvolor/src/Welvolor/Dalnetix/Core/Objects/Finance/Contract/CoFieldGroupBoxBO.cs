/*
 * Wraps a single CoFieldGroupBoxVO, created empty or with a given Id, and exposes it both typed
 * through Values and as IValueObject through ValuesVO. A static lookup lists group boxes for a set
 * of contract type Ids via CoFieldGroupBoxDO.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core;
using welvolor.dalnetix.Data.Sql.Finance.Contract;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using TelsaVio.Core.Objects;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract
{
    public class CoFieldGroupBoxBO : IBusinessObject
    {
		private CoFieldGroupBoxVO _vo = new CoFieldGroupBoxVO();

		public CoFieldGroupBoxBO()
		{
		}

		public CoFieldGroupBoxBO(Guid pId)
		{
			_vo = new CoFieldGroupBoxVO(pId);
		}

		public CoFieldGroupBoxVO Values
		{
			get { return _vo; }
			set { _vo = value; }
		}

		public IValueObject ValuesVO
		{
			get { return _vo; }
		}

        public static List<CoFieldGroupBoxVO> ListForCOTypes(List<Guid> pTypes)
        {
            return CoFieldGroupBoxDO.Instance.ListForCOTypes(pTypes);
        }
    }
}
