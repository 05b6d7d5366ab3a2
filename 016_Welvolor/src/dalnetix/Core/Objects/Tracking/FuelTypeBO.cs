/*
 * Business object for a fuel-type entry that keeps its value object in _vo and sends loading and
 * listing to the inherited TypeBO members, always with the FuelType type group.
 */
using TelsaVio.Shared;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using dalnetix.Core.Values.Tracking;

namespace dalnetix.Core.Objects.Tracking
{
  public class FuelTypeBO : TypeBO, IBusinessObject
  {
    private FuelTypeVO _vo = new FuelTypeVO();
    public FuelTypeBO() { }

    public FuelTypeBO(FuelTypeVO pVO) : this()
    {
      _vo = (pVO == null) ? new FuelTypeVO() : pVO;
    }

    public FuelTypeVO Values
    {
      get { return this._vo; }
      set { this._vo = value; }
    }

    public IValueObject ValuesVO
    {
      get { return _vo; }
    }

    /// <summary>
    /// Returns false for a new value object without touching storage; loads it through the
    /// inherited find only when it is not loaded yet.
    /// </summary>
    public bool ensureLoaded()
    {
      if (_vo.IsNew)
        return false;
      if (!_vo.IsLoaded)
        return find(_vo, TypeVO.TypeGroup.FuelType);

      return true;
    }

    public new System.Collections.ArrayList getList()
    {
      return base.getList(TypeVO.TypeGroup.FuelType);
    }

  }
}
