using System;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Data.Sql.StateMachine;

namespace welvolor.dalnetix.Core.Objects.StateMachine
{
    /// <summary>
    /// StateShiftBO, der Kapselt alle Werte die für die Bearbeitung notwendig sind
    /// </summary>
    public class StateShiftBO : IBusinessObject
    {
        #region Member Fields

        private StateShiftVO _vo = new StateShiftVO();

        #endregion

        public StateShiftBO()
        {
        }

        public StateShiftBO(StateShiftVO pVO)
        {
            // A null argument is replaced by an empty VO, so Values is never null after
            // construction.
            _vo = (pVO == null) ? new StateShiftVO() : pVO;
        }

        /// <summary>
        /// <see cref="IBusinessObject.Values"/>
        /// </summary>
        public StateShiftVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        /// <summary>
        /// <see cref="IBusinessObject.ValuesVO"/>
        /// </summary>
        public IValueObject ValuesVO
        {
            get { return _vo; }
        }
        /// <summary>
        /// SyncSave
        /// </summary>
        /// <param name="pStateShift"></param>
        /// <returns></returns>
        public bool SyncSave(StateShiftVO pStateShift)
        {
            // The instance methods delegate to the StateShiftDO singleton and ignore _vo.
            return StateShiftDO.Instance.SyncSave(pStateShift);
        }

        /// <summary>
        /// Save-Methode die an die Maske gebunden ist welche das BusinessObject bearbeitet
        /// </summary>
        /// <param name="pChangeUser">der aktuelle User</param>
        /// <returns>gibt true im Fehlerfall und false im Erfolgsfall</returns>
        public bool Save(StateShiftVO pStateShift, UserVO pChangeUser)
        {
            // According to the doc comment, true signals failure and false success.
            return StateShiftDO.Instance.SaveValue(pStateShift, pChangeUser);
        }

        /// <summary>
        /// Find
        /// </summary>
        /// <param name="pStateShift"></param>
        /// <returns></returns>
        public StateShiftVO Find(StateShiftVO pStateShift)
        {
            return StateShiftDO.Instance.Find(pStateShift);
        }

        /// <summary>
        /// List
        /// </summary>
        /// <returns></returns>
        public List<StateShiftVO> List()
        {
            return StateShiftDO.Instance.List();
        }

        /// <summary>
        /// GetStateShiftsInDictionary
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static Dictionary<RoleVO, List<StateShiftVO>> GetStateShiftsInDictionary(UserBO user)
        {
            // Same lazy role reload as in StateRightBO. When both dictionaries are built, the
            // second call finds roles already loaded.
            if (user.Roles == null || user.Roles.Count == 0)
            {
                user.ReloadRoles();
            }
            return StateShiftDO.Instance.GetStateShiftsInDictionary(user.Roles);
        }

        /// <summary>
        /// ListForStateGroup
        /// </summary>
        /// <param name="pID"></param>
        /// <returns></returns>
        public static List<StateShiftVO> ListForStateGroup(Guid pID)
        {
            return StateShiftDO.Instance.ListForStateGroup(pID);
        }
    }
}
