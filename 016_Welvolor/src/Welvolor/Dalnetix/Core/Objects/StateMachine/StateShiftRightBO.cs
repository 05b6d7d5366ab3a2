using System;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Data.Sql.StateMachine;

namespace welvolor.dalnetix.Core.Objects.StateMachine
{
    /// <summary>
    /// StateShiftRightBO, der Kapselt alle Werte die für die Bearbeitung notwendig sind
    /// </summary>
    public class StateShiftRightBO : IBusinessObject
    {
        #region Member Fields

        private StateShiftRightVO _vo = new StateShiftRightVO();

        #endregion

        public StateShiftRightBO()
        {
        }

        public StateShiftRightBO(StateShiftRightVO pVO)
        {
            // A null argument becomes an empty VO, so Values never starts out null.
            _vo = (pVO == null) ? new StateShiftRightVO() : pVO;
        }

        /// <summary>
        /// <see cref="IBusinessObject.Values"/>
        /// </summary>
        public StateShiftRightVO Values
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
        /// <param name="pStateShiftRight"></param>
        /// <returns></returns>
        public bool SyncSave(StateShiftRightVO pStateShiftRight)
        {
            // Delegates to the StateShiftRightDO singleton; _vo is not used by these instance
            // methods.
            return StateShiftRightDO.Instance.SyncSave(pStateShiftRight);
        }

        /// <summary>
        /// Save-Methode die an die Maske gebunden ist welche das BusinessObject bearbeitet
        /// </summary>
        /// <param name="pChangeUser">der aktuelle User</param>
        /// <returns>gibt true im Fehlerfall und false im Erfolgsfall</returns>
        public bool Save(StateShiftRightVO pStateShiftRight, UserVO pChangeUser)
        {
            // According to the doc comment, true is returned on failure and false on success.
            return StateShiftRightDO.Instance.SaveValue(pStateShiftRight, pChangeUser);
        }

        /// <summary>
        /// Find
        /// </summary>
        /// <param name="pStateShiftRight"></param>
        /// <returns></returns>
        public StateShiftRightVO Find(StateShiftRightVO pStateShiftRight)
        {
            return StateShiftRightDO.Instance.Find(pStateShiftRight);
        }

        /// <summary>
        /// List
        /// </summary>
        /// <returns></returns>
        public List<StateShiftRightVO> List()
        {
            return StateShiftRightDO.Instance.List();
        }

        /// <summary>
        /// ListForStateGroup
        /// </summary>
        /// <param name="pID"></param>
        /// <returns></returns>
        public static List<StateShiftRightVO> ListForStateGroup(Guid pID)
        {
            return StateShiftRightDO.Instance.ListForStateGroup(pID);
        }
    }
}
