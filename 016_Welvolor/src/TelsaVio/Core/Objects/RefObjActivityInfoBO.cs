/*
 * Holds activity information for a referenced object and its owner. loadValues sets both on the
 * wrapped value and asks RefObjActivityInfoDO to fill in the rest. The flags read from that value
 * afterwards.
 */
using System;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects {
    public class RefObjActivityInfoBO : IBusinessObject {
        private RefObjActivityInfoVO _vo=new RefObjActivityInfoVO();


        public RefObjActivityInfoBO() {}


        public RefObjActivityInfoBO(RefObjActivityInfoVO pVO) {
            _vo = pVO == null ? new RefObjActivityInfoVO() : pVO;
        }


        public RefObjActivityInfoVO Values {
            set { _vo = value; }
            get { return _vo; }
        }


        public IValueObject ValuesVO {
            get { return _vo; }
        }


        public bool IsNew {
            get { return _vo.IsNew; }
        }


        public bool IsLoaded {
            get { return _vo.IsLoaded; }
        }


        /// <summary>
        /// Guid.Empty means there is no last entry; any other IdLast counts as present.
        /// </summary>
        public bool HasLast {
            get { return !_vo.IdLast.Equals(Guid.Empty); }
        }


        /// <summary>
        /// Guid.Empty means there is no plan; any other IdPlan counts as present.
        /// </summary>
        public bool HasPlan {
            get { return !_vo.IdPlan.Equals(Guid.Empty); }
        }


        /// <summary>
        /// Owner and ReferencedObject must be set before the DO call, because
        /// getInfoForRefObjAndOwner reads them from the same _vo it fills.
        /// </summary>
        public void loadValues(IValueObject pOwner, IValueObject pRefObj) {
            _vo.Owner = pOwner;
            _vo.ReferencedObject = pRefObj;
            RefObjActivityInfoDO.Instance.getInfoForRefObjAndOwner(_vo);
        }
    }
}
