/*
 * Business object wrapping one CoEntryAmountForVO. getList returns the inherited TypeBO list
 * restricted to the CoEntryAmountForType type group.
 */
using System.Collections;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql.Finance.ExpenseDiary;

namespace TelsaVio.Core.Objects.Finance.Contract
{
    public class CoEntryAmountForBO : TypeBO, IBusinessObject
    {
        private CoEntryAmountForVO _vo = new CoEntryAmountForVO();

        #region Konstruktori
        public CoEntryAmountForBO()
        {            
        }

        public CoEntryAmountForBO(CoEntryAmountForVO pVO)
        {
            // A null argument yields a fresh CoEntryAmountForVO, so the getters do not hand out
            // null after construction.
            _vo = pVO == null ? new CoEntryAmountForVO() : pVO;
        }
        #endregion

        #region Svojstva

        public CoEntryAmountForVO Values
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
            // The group constant is the only thing that separates this list from the other type
            // lists served by TypeBO.
            return base.getList(TypeVO.TypeGroup.CoEntryAmountForType);
        }

        #endregion

    }
}
