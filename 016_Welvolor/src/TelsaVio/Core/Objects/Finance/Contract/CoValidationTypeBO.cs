/*
 * Holds a validation type value object and narrows the inherited TypeBO list to the contract field
 * validation type group.
 */
using System.Collections;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;

namespace TelsaVio.Core.Objects.Finance.Contract
{
    public class CoValidationTypeBO : TypeBO, IBusinessObject
    {
       private CoValidationTypeVO _vo = new CoValidationTypeVO();

       public CoValidationTypeBO()
       { }

       public CoValidationTypeBO(CoValidationTypeVO pVO)
       {
          _vo = pVO == null ? new CoValidationTypeVO() : pVO;
       }

       public CoValidationTypeVO Values
       {
          get { return _vo; }
          set { _vo = value; }
       }

       public TelsaVio.Core.Values.IValueObject ValuesVO
       {
          get { return _vo; }
       }

       /// <summary>
       /// Because this uses new rather than override, a call made through a TypeBO reference runs
       /// the base getList instead.
       /// </summary>
       public new ArrayList getList()
       {
          return getList(TypeVO.TypeGroup.COFieldValidationType);
       }
    }
}
