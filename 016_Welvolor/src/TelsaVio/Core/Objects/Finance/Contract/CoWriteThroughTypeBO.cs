/*
 * Holds a write-through type value object and narrows the inherited TypeBO list to the contract
 * field write-through type group.
 */
using System.Collections;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;

namespace TelsaVio.Core.Objects.Finance.Contract
{
    public class CoWriteThroughTypeBO : TypeBO, IBusinessObject
    {
       private CoWriteThroughTypeVO _vo = new CoWriteThroughTypeVO();

       public CoWriteThroughTypeBO()
       { }

       public CoWriteThroughTypeBO(CoWriteThroughTypeVO pVO)
       {
           _vo = pVO == null ? new CoWriteThroughTypeVO() : pVO;
       }

       public CoWriteThroughTypeVO Values
       {
          get { return _vo; }
          set { _vo = value; }
       }

       public TelsaVio.Core.Values.IValueObject ValuesVO
       {
          get { return _vo; }
       }


       /// <summary>
       /// This hides the base method rather than overriding it, so only calls typed as
       /// CoWriteThroughTypeBO get the filtered list.
       /// </summary>
       public new ArrayList getList()
       {
          return getList(TypeVO.TypeGroup.COFieldWriteThroughType);
       }
    }
}
