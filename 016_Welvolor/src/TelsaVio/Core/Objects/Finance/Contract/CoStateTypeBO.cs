/*
 * Contract state type object; its behaviour comes wholly from TypeBO<CoStateTypeVO>.
 */
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql.Finance.Contract;

namespace TelsaVio.Core.Objects.Finance.Contract
{
    public class CoStateTypeBO : TypeBO<CoStateTypeVO>
    {
      public CoStateTypeBO()
			{ }

      public CoStateTypeBO(CoStateTypeVO pVO)
         : base(pVO) 
      { }

		}
}
