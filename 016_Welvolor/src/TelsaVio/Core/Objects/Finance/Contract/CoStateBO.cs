/*
 * Wraps a contract state value object and passes lookups and saves to the CoStateDO singleton.
 * find(Guid) swaps in a fresh value object before searching, and the static SyncSave overloads
 * work without an instance.
 */
using System;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql.Finance.Contract;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;

namespace TelsaVio.Core.Objects.Finance.Contract
{
    public  class CoStateBO : IBusinessObject
    {
       private CoStateVO _vo = new CoStateVO();

       public CoStateBO()
       { }

       public CoStateBO(CoStateVO pVO)
       {
          // A null argument is replaced by an empty value object, so ValuesVO is non-null after
          // either constructor.
          _vo = pVO == null ? new CoStateVO() : pVO;
       }

       public CoStateVO Values
       {
          get { return _vo; }
          set { _vo = value; }
       }

       public IValueObject ValuesVO
       {
          get { return _vo; }
       }

       public bool find()
       {
          if (CoStateDO.Instance.find(_vo))
              return true;
          else
              return false;
       }

       public bool find(Guid pId)
       {
          // The previous value object is dropped here, so fields it held are not carried into the
          // lookup.
          _vo = new CoStateVO(pId);
          return find();
       }
       static public bool SyncSave(CoStateVO pVO)
      {
        return CoStateDO.Instance.SyncSave(pVO);
      }
      static public bool SyncSave(System.Data.DataRow pData)
      {
        return CoStateDO.Instance.SyncSave(pData);
      }
    }
}
