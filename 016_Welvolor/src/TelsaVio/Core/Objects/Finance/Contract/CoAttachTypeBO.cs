/*
 * Business object for contract attachment types. It holds one CoAttachTypeVO, exposed typed
 * through Values and as IValueObject through ValuesVO, and getList returns the inherited TypeBO
 * list for the ContractAttachment type group.
 */
using System.Collections;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql.Finance.ExpenseDiary;

namespace TelsaVio.Core.Objects.Finance.Contract
{
    public class CoAttachTypeBO: TypeBO, IBusinessObject
    {
        private CoAttachTypeVO _vo = new CoAttachTypeVO();

        #region Konstruktori
        public CoAttachTypeBO()
        {            
        }

        public CoAttachTypeBO(CoAttachTypeVO pVO)
        {
            // A null argument is replaced with an empty value object, so Values does not start out
            // null.
            _vo = pVO == null ? new CoAttachTypeVO() : pVO;
        }
        #endregion

        #region Svojstva

        public CoAttachTypeVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }
        #endregion

        #region Metode
        public ArrayList getList()
        {
            return base.getList(TypeVO.TypeGroup.ContractAttachment);
        }
        #endregion
    }
}
