/*
 * Holds a contract template value object and loads it through the CoTempDO singleton, either by id
 * or by contract type. Static helpers return template lists filtered by roles, state type,
 * contract type and manufacturer, or by a list of type ids. ensureLoaded lets callers ask for data
 * without repeating a lookup that has already happened.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql.Finance.Contract;
using TelsaVio.Core.Values;
using Welvolor = Welvolor.Dalnetix.Common;

using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Objects.Finance.Contract
{
    public class CoTempBO : IBusinessObject
    {
       private CoTempVO _vo = new CoTempVO();
       
       public CoTempBO()
       { }

       public CoTempBO(CoTempVO pVO)
       {
          _vo = pVO == null ? new CoTempVO() : pVO;
       }

       public CoTempVO Values
       {
          get { return _vo; }
          set { _vo = value; }
       }

       public IValueObject ValuesVO
       {
          get { return _vo; }
       }

       public bool ensureLoaded()
       {
          // A new value object has nothing stored to load, so this returns false without querying.
          // Otherwise a loaded object returns true at once and an unloaded one falls through to
          // find().
          if (_vo.IsNew)
            return false;

          return _vo.IsLoaded || find();
       }

       public bool find(Guid pId)
       {
          _vo = new CoTempVO(pId);
          return find();
       }

       public bool find()
       {
          if (CoTempDO.Instance.find(_vo))
              return true;
          else
              return false;
       }

       public bool findByCoType(Guid pCoTypeId)
       {
          // Unlike find(Guid), this keeps the current value object and passes it to the data
          // object.
          if (CoTempDO.Instance.findByCoType(_vo, pCoTypeId))
              return true;
          else
              return false;
       }

       public static List<CoTempVO> GetTemplatesForUserRightsAndState(List<welvolor.dalnetix.Core.Values.RoleVO> Roles, CoStateTypeVO CoState, CoTypeVO CoType, welvolor.dalnetix.Core.Values.ManufacturerVO man)
       {
         return CoTempDO.Instance.GetTemplatesForUserRightsAndState(Roles, CoState, CoType, man);
       }

       public static List<CoTempVO> ListTemplatesForCOTypes(List<Guid> pTypes)
       {
          return CoTempDO.Instance.ListTemplatesForCOTypes(pTypes);
       }
    }
}
