/*
 * Type business object for transfer-order item types that wraps a TOitemTypeVO and lists the
 * entries of group TOitemType through the inherited getList.
 */
using System.Collections;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Data.Sql;
using static TelsaVio.Core.Values.TypeVO;

namespace welvolor.dalnetix.Core.Objects.TransferOrder
{
    public class TOitemTypeBO : TypeBO, IBusinessObject
    {
        TOitemTypeVO _vo = new TOitemTypeVO();
        public TOitemTypeBO() { }
        public TOitemTypeBO(TOitemTypeVO pVO)
        {
            // A null argument is replaced by a new value object, so Values is non-null after
            // construction; the setter makes no such replacement.
            _vo = pVO == null ? new TOitemTypeVO() : pVO;
        }
        public TOitemTypeVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }
        public IValueObject ValuesVO
        {
            get { return _vo; }
        }
        public ArrayList List()
        {
            return getList(TypeGroup.TOitemType);
        }
    }
}
