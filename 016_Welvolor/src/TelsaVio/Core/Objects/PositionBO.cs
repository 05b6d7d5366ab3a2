/*
 * Wraps a PositionVO. It lists all positions and saves the wrapped one through the PositionDO
 * singleton.
 */
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects {
    public class PositionBO : IBusinessObject
    {
        private PositionVO _vo=new PositionVO();


        public PositionBO()
        {
        }

        public PositionBO(PositionVO pVO)
        {
            // A null argument becomes an empty PositionVO.
            _vo = pVO??new PositionVO();
        }

        #region Implementation of IBusinessObject

        public PositionVO Values
        {
            get
            {
                return _vo;
            }

            set
            {
                _vo = value;
            }
        }

        public IValueObject ValuesVO
        {
            get
            {
                return _vo;
            }
        }

        #endregion

        /// <summary>
        /// Returns every position from PositionDO and does not use the wrapped value.
        /// </summary>
        public List<PositionVO> List()
        {
            return PositionDO.Instance.List();
        }

        public void Save(UserVO changeUser) {
            PositionDO.Instance.Save(Values, changeUser);
        }
    }
}
