/*
 * Wraps a RelTypeVO. A static getList returns all relation types from RelTypeDO.
 */
using System;
using System.Collections;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects {
    public class RelTypeBO : IBusinessObject {
        private RelTypeVO _vo = new RelTypeVO();

        public RelTypeBO() { }


        /// <summary>
        /// Creates a value object that carries only the given Id.
        /// </summary>
        public RelTypeBO(Guid pId) {
            _vo = new RelTypeVO(pId);
        }


        public RelTypeVO Values {
            set { _vo = value; }
            get { return _vo; }
        }


        public IValueObject ValuesVO {
            get { return _vo; }
        }


        /// <summary>
        /// Static, and independent of any wrapped value.
        /// </summary>
        public static ArrayList getList() {
            return RelTypeDO.getList();
        }
    }
}
