using System.Collections.Generic;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
  /// <summary>
  /// A named set of periods of one period type; the period list starts null, so callers must assign
  /// it before adding.
  /// </summary>
  public class PeriodSetVO : BaseVO
  {
    private List<PeriodVO> _periods;
    private PeriodTypeVO _periodType = new PeriodTypeVO();
    /// <summary>
    /// Starts empty rather than null.
    /// </summary>
    private string _name = "";

    /// <summary>
    /// Periody v sade
    /// </summary>
    public List<PeriodVO> Periods
    {
      get { return _periods; }
      set { _periods = value; }
    }

    /// <summary>
    /// Druh periody pouty na aplikaciu a ake periody moje sada obsahova.
    /// </summary>
    public PeriodTypeVO PeriodType
    {
      get { return _periodType; }
      set { _periodType = value; }
    }

    /// <summary>
    /// Nazov 
    /// </summary>
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

  }
}
