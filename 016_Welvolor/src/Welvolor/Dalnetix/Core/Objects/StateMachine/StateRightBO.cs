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
    /// StateRightBO, der Kapselt alle Werte die für die Bearbeitung notwendig sind
    /// </summary>
    public class StateRightBO : IBusinessObject
    {
        #region Member Fields

        private StateRightVO _vo = new StateRightVO();

        #endregion

        public StateRightBO()
        {
        }

        public StateRightBO(StateRightVO pVO)
        {
            // A null argument is replaced by an empty VO, so Values is never null after
            // construction.
            _vo = (pVO == null) ? new StateRightVO() : pVO;
        }

        /// <summary>
        /// <see cref="IBusinessObject.Values"/>
        /// </summary>
        public StateRightVO Values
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
        /// <param name="pStateRight"></param>
        /// <returns></returns>
        public bool SyncSave(StateRightVO pStateRight)
        {
            // Every instance method hands off to the StateRightDO singleton and never reads _vo;
            // the VO to act on must be passed in.
            return StateRightDO.Instance.SyncSave(pStateRight);
        }

        /// <summary>
        /// Save-Methode die an die Maske gebunden ist welche das BusinessObject bearbeitet
        /// </summary>
        /// <param name="pChangeUser">der aktuelle User</param>
        /// <returns>gibt true im Fehlerfall und false im Erfolgsfall</returns>
        public bool Save(StateRightVO pStateRight, UserVO pChangeUser)
        {
            // According to the doc comment, true means failure and false success, the reverse of
            // the usual convention.
            return StateRightDO.Instance.SaveValue(pStateRight, pChangeUser);
        }

        /// <summary>
        /// Find
        /// </summary>
        /// <param name="pStateRight"></param>
        /// <returns></returns>
        public StateRightVO Find(StateRightVO pStateRight)
        {
            return StateRightDO.Instance.Find(pStateRight);
        }

        /// <summary>
        /// List
        /// </summary>
        /// <returns></returns>
        public List<StateRightVO> List()
        {
            return StateRightDO.Instance.List();
        }

        /// <summary>
        /// GetStateRightsInDictionary
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static Dictionary<MachineStateVO, List<RoleVO>> GetStateRightsInDictionary(UserBO user, string dramerexTypeGroupName)
        {
            // Roles are reloaded only when missing or empty. A user with no roles even after the
            // reload is passed on as is.
            if (user.Roles == null || user.Roles.Count == 0)
            {
                user.ReloadRoles();
            }
            return StateRightDO.Instance.GetStateRightsInDictionary(user.Roles, dramerexTypeGroupName);
        }

        /// <summary>
        /// ListForStateGroup
        /// </summary>
        /// <param name="pID"></param>
        /// <returns></returns>
        public static List<StateRightVO> ListForStateGroup(Guid pID)
        {
            return StateRightDO.Instance.ListForStateGroup(pID);
        }

        /// <summary>
        /// Counterpart of ListForStateGroup that also fetches related data through the DO.
        /// </summary>
        public static List<StateRightVO> ListForStateGroupWithRelated(Guid pID)
        {
            return StateRightDO.Instance.ListForStateGroupWithRelated(pID);
        }
    }
}
