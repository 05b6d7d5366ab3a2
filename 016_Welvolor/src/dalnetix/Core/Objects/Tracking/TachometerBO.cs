/*
 * Reads and writes tachometer readings kept as extra-data records with the key "TACHOMETER" and
 * owned by a user. Each reading is wrapped in a TachometerVO. The static finders return such value
 * objects, and Save writes the instance's Values through ExtraDataDO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;
using dalnetix.Core.Values.Tracking;

namespace dalnetix.Core.Objects.Tracking
{
  public class TachometerBO : TelsaVio.Core.Objects.ExtraDataBO
  {
    public TachometerBO()
    {
      Values = new TachometerVO();
    }

    public TachometerBO(TachometerVO tachometer)
    {
      Values = tachometer ?? new TachometerVO();
    }

    /// <summary>
    /// Cut-off is the first day of next month, so readings dated later than the current month are
    /// ignored. For example, on 15 March a reading dated 2 April is excluded and one dated 20 March
    /// is kept. The latest remaining CheckDate wins, and the result is null when none is left.
    /// </summary>
    public static TachometerVO FindLastForUser(UserVO user)
    {
      var firstDay = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

      var nextMonth = firstDay.AddMonths(1);

      return FindAllForUser(user)
        .Where(t => t.CheckDate < nextMonth)
        .OrderBy(t => t.CheckDate)
        .LastOrDefault();
    }

    /// <summary>
    /// Every extra-data record with this owner id and key is cast to ExtraDataVO and wrapped in a
    /// new TachometerVO.
    /// </summary>
    public static List<TachometerVO> FindAllForUser(TelsaVio.Core.Values.UserVO user)
    {
      return findAllByOwnerAndKey(user.Id, "TACHOMETER")
        .Cast<TelsaVio.Core.Values.ExtraDataVO>()
        .Select(ed => new TachometerVO(ed))
        .ToList();
    }

    public bool Save(UserVO changeUser)
    {
      return TelsaVio.Data.Sql.ExtraDataDO.Instance.save(Values, changeUser, false);
    }

    public TachometerVO Values { get; set; }
  }
}
