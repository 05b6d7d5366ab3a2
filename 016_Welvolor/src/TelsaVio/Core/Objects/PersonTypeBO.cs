/*
 * Wraps a person-type value and adds helpers for person types, with list loading inherited from
 * TypeBO and restricted to the person type group.
 */
using System;
using System.Collections;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
namespace TelsaVio.Core.Objects {
    #pragma warning disable 1591

    public class PersonTypeBO : TypeBO, IBusinessObject {
        private PersonTypeVO _vo = new PersonTypeVO();

        #region Constructors
        public PersonTypeBO() {
        }

        public PersonTypeBO(PersonTypeVO pVO) {
            // A null argument becomes an empty PersonTypeVO.
            _vo = pVO == null ? new PersonTypeVO() : pVO;
        }
        #endregion

        #region Properties

        public PersonTypeVO Values {
            get {
                return _vo;
            }
            set {
                _vo = value;
            }
        }

        public IValueObject ValuesVO {
            get {
                return _vo;
            }
        }

        public bool IsDoctor {
            get {
                return _vo.IsDoctor;
            }
        }

        #endregion

        #region Public Methods

        public ArrayList getList() {
            // Passes the person group to the inherited TypeBO.getList.
            return getList(TypeVO.TypeGroup.Persons);
        }

        public static Guid[] mapListIdsToArray(ArrayList pList) {
            // The array keeps list order, and an empty list gives an empty array; every element
            // must be a PersonTypeVO or the foreach cast throws.
            Guid[] retVal = new Guid[pList.Count];
            int index = 0;
            foreach (PersonTypeVO vo in pList) {
                retVal[index] = vo.Id;
                index++;
            }

            return retVal;
        }
        #endregion
    }
}
#pragma warning restore 1591
