/*
 * Describes a kind of period, keeps a stored count of periods of that kind and reports the period
 * type group. Key and Name only pass through to the inherited TypeKey and TypeName.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
  public class PeriodTypeVO : TypeVO
  {
    /// <summary>
    /// A plain stored number, not tied to any collection, so callers must fill it in.
    /// </summary>
    private int _periodsOfTypeCount;

    /// <summary>
    /// Use TypeKey instead
    /// </summary>
    [Obsolete("Use TypeKey from base class directly")]
    public virtual string Key
    {
      get { return TypeKey; }
      set { TypeKey = value; }
    }

    /// <summary>
    /// Use TypeName instead
    /// </summary>
    [Obsolete("Use TypeName from base class directly")]
    public virtual string Name
    {
      get { return TypeName; }
      set { TypeName = value; }
    }

    public virtual int PeriodsOfTypeCount
    {
      get { return _periodsOfTypeCount; }
      set { _periodsOfTypeCount = value; }
    }

    /// <summary>
    /// True only when TypeName has zero characters. It reads Length directly, so TypeName must be
    /// non-null.
    /// </summary>
    public virtual bool nameIsEmpty
    {
      get { return TypeName.Length == 0; }
    }

    public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
    {
      get
      {
        return TypeVO.TypeGroup.PeriodType;
      }
    }


  }
}
