/*
 * Pairs two Risk1 results for a two-adult household. Both are built with the same change user and
 * never replaced.
 */
using TelsaVio.Core.Values;

namespace Dalnetix.Consulting.Business.RisksAndPensions
{
  public class Risk2 : ResultBase
  {
    protected readonly Risk1 personRisk1;
    protected readonly Risk1 personRisk2;
    public Risk2(UserVO changeUser)
    {
      personRisk1 = new Risk1(changeUser);
      personRisk2 = new Risk1(changeUser);
    }
    public Risk1 PersonRisk1 => personRisk1;
    public Risk1 PersonRisk2 => personRisk2;
  }
}
