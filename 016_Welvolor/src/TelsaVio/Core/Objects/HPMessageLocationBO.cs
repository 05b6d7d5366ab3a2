/*
 * Wraps a home page message location value object. getList returns the TypeBO base list for the
 * HOME type group without changes, as an untyped ArrayList.
 */
using System.Collections;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Data.Sql;


namespace TelsaVio.Core.Objects
{
    public class HPMessageLocationBO : TypeBO, IBusinessObject
    {
        HPMessageLocationVO _vo = new HPMessageLocationVO();

        #region "Public methods"
        public HPMessageLocationBO() { }

        public HPMessageLocationVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public ArrayList getList()
        {
            return base.getList(TypeVO.TypeGroup.HOME);
        }

        #endregion
    }
}
