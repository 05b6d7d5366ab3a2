/*
 * Wraps an AddressTypeVO and uses the list lookup inherited from TypeBO to supply only the entries
 * of the Addresses type group.
 */
using System.Collections;
using TelsaVio.Core.Values;

using TelsaVio.Data.Sql;
using TelsaVio.Core.Objects.StaticLists;

namespace TelsaVio.Core.Objects
{
    public class AddressTypeBO : TypeBO, IBusinessObject
    {
        private AddressTypeVO _vo = new AddressTypeVO();

        #region IBusinessObject Members

        public AddressTypeBO() { } // Empty constructor required for serializing
        public AddressTypeBO(AddressTypeVO pVO) { _vo = (pVO == null) ? new AddressTypeVO() : pVO; }

        public AddressTypeVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public bool IsBusinessAddress
        {
            get { return _vo.IsBusinessAddress; }
        }

        #endregion


        /// <summary>
        /// Hides the base parameterless getList and calls the base overload restricted to
        /// TypeVO.TypeGroup.Addresses.
        /// </summary>
        public new ArrayList getList()
        {
            return getList(TypeVO.TypeGroup.Addresses);
        }
    }
}
