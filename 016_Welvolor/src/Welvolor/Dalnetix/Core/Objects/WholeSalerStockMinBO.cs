/*
 * Business object for WholeSalerStockMinVO; all behaviour comes from BaseBO with
 * WholeSalerStockMinDO, and the constructors add nothing.
 */
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
  public class WholeSalerStockMinBO : BaseBO<WholeSalerStockMinVO, WholeSalerStockMinDO>
 {
  public WholeSalerStockMinBO()
  { }
  public WholeSalerStockMinBO(WholeSalerStockMinVO pVO)
    : base(pVO)
  { }
 }
}
