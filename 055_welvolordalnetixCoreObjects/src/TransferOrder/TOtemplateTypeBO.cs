/*
 * Type business object for transfer-order template types that holds a TOtemplateTypeVO, exposes it
 * both typed and as IValueObject, and lists the TOtemplateType group through the inherited
 * getList.
 */
using TelsaVio.Core.Values;
using static TelsaVio.Core.Values.TypeVO;
using System.Collections;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects.TransferOrder
{
    public class TOtemplateTypeBO : TypeBO, IBusinessObject
    {
        TOtemplateTypeVO _vo = new TOtemplateTypeVO();
        public TOtemplateTypeBO() { }
        public TOtemplateTypeBO(TOtemplateTypeVO pVO)
        {
            // Null input becomes a new value object; assigning null through Values later is not
            // guarded.
            _vo = pVO == null ? new TOtemplateTypeVO() : pVO;
        }
        public TOtemplateTypeVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }
        /// <summary>
        /// Returns the same object as Values, not a copy.
        /// </summary>
        public IValueObject ValuesVO
        {
            get { return _vo; }
        }
        public ArrayList List()
        {
            return getList(TypeGroup.TOtemplateType);
        }
    }
}
