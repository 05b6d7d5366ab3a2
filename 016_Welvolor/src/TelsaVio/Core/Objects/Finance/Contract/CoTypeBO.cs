/*
 * Contract type object; all behaviour is inherited from TypeBO<CoTypeVO>.
 */
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql.Finance.Contract;

namespace TelsaVio.Core.Objects.Finance.Contract
{
    public class CoTypeBO : TypeBO<CoTypeVO>
    {
      public CoTypeBO()
      { }
		}
}
