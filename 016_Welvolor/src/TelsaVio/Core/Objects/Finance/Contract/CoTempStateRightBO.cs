/*
 * Wraps a template state-right value object. Its one static helper returns the CoTempStateRightDO
 * singleton's list for a given template, so no instance is needed to read it.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql.Finance.Contract;
using TelsaVio.Core.Values;

using Welvolor = Welvolor.Dalnetix.Common;

using welvolor.dalnetix.Core.Values.StateMachine;

namespace TelsaVio.Core.Objects.Finance.Contract
{
    public  class CoTempStateRightBO : IBusinessObject
    {
       private CoTempStateRightVO _vo = new CoTempStateRightVO();

       public CoTempStateRightBO()
       { }

       public CoTempStateRightBO(CoTempStateRightVO pVO)
       {
          // Null falls back to an empty value object, keeping ValuesVO non-null until the Values
          // setter assigns something else.
          _vo = pVO == null ? new CoTempStateRightVO() : pVO;
       }

       public CoTempStateRightVO Values
       {
          get { return _vo; }
          set { _vo = value; }
       }

       public IValueObject ValuesVO
       {
          get { return _vo; }
       }
          
       public static List<CoTempStateRightVO> ListForTemplate(CoTempVO pTemplate)
        {
          return CoTempStateRightDO.Instance.ListForTemplate(pTemplate);
        }
    }
}
