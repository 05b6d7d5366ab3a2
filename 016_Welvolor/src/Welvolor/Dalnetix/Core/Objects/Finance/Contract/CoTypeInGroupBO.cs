/*
 * Business-object wrapper around one CoTypeInGroupVO, held in _vo and exposed both as its concrete
 * type and as IValueObject. Saving, finding and listing all go straight to the CoTypeInGroupDO
 * singleton. They act on the values passed in, not on _vo, so a caller must hand over the object
 * it wants stored or looked up.
 */
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Data.Sql.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract
{
    /// <summary>
    /// CoTypeInGroupBO - zajistuje praci s datovou vrstvou pro objekt CoTypeInGroupVO 
    /// </summary>
    public class CoTypeInGroupBO : TelsaVio.Core.Objects.IBusinessObject
    {
        private CoTypeInGroupVO _vo = new CoTypeInGroupVO();
        #region "  constructor   "
        public CoTypeInGroupBO()
        {
        }

        public CoTypeInGroupBO( CoTypeInGroupVO pVO )
        {
            // A null argument yields a fresh empty value object, so _vo never starts out null; the
            // Values setter below does no such check.
            _vo = pVO == null ? new CoTypeInGroupVO() : pVO;
        }
        #endregion
        public CoTypeInGroupVO Values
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

        public bool SyncSave( CoTypeInGroupVO pCoTypeInGroup )
        {
            return CoTypeInGroupDO.Instance.SyncSave( pCoTypeInGroup );
        }
        public bool Save( CoTypeInGroupVO pCoTypeInGroup, UserVO pChangeUser )
        {
            return CoTypeInGroupDO.Instance.SaveValue(pCoTypeInGroup, pChangeUser);
        }
        public CoTypeInGroupVO Find( CoTypeInGroupVO pCoTypeInGroup )
        {
            return CoTypeInGroupDO.Instance.Find( pCoTypeInGroup );
        }
        public static List<CoTypeInGroupVO> List()
        {
            return CoTypeInGroupDO.Instance.List();
        }

        /// <summary>
        /// Returns contract types, not group links, for the given user; onlyEditable is passed
        /// through unchanged and defaults to false.
        /// </summary>
        public static List<CoTypeVO> ListForUser( UserVO pUser, bool onlyEditable = false )
        {
            return CoTypeInGroupDO.Instance.ListForUser( pUser, onlyEditable );
        }
    }
}
