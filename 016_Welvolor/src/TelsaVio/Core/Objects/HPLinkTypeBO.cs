/*
 * Wraps a home page link type value object. Its static getList asks the TypeBO base for the
 * HomePageLink type group and copies the result into a typed list.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Data.Sql;


namespace TelsaVio.Core.Objects
{
    public class HPLinkTypeBO : TypeBO, IBusinessObject
    {
        HPLinkTypeVO _vo = new HPLinkTypeVO();

        #region "Public methods"
        public HPLinkTypeBO() { }

        public HPLinkTypeVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public static List<HPLinkTypeVO> getList()
        {
            // A temporary instance is needed because the base getList is an instance method. The
            // foreach casts every item to HPLinkTypeVO, so an item of another type throws.
            var list = new HPLinkTypeBO().getList(TypeVO.TypeGroup.HomePageLink);
            List<HPLinkTypeVO> typlist = new List<HPLinkTypeVO>();
            foreach (HPLinkTypeVO item in list)
                typlist.Add(item);

            return typlist;
        }

        #endregion
    }
}
