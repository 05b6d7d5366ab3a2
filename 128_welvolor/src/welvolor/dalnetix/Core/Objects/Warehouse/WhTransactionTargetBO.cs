/*
 * Business object that pairs WhTransactionTargetVO with WhTransactionTargetDO through BaseBO, and
 * is constructed either bare or from an existing value object.
 */
using dalnetix.Data.Sql.Warehouse;
using dalnetix.Core.Values.Warehouse;

namespace welvolor.dalnetix.Core.Objects.Warehouse
{
	public class WhTransactionTargetBO : BaseBO<WhTransactionTargetVO, WhTransactionTargetDO>
	{
		public WhTransactionTargetBO()
		{
		}

		public WhTransactionTargetBO(WhTransactionTargetVO values) : base(values)
		{
		}
	}
}
