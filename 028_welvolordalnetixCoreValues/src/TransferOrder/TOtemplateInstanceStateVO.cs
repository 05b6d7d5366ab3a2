/*
 * Records one state entry of a transfer order instance: when it happened, which instance it
 * belongs to and which state type applies. It is synced under the name "TOtemplateInstanceState".
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOtemplateInstanceStateVO : BaseVO
    {
        #region Private Attributes

        private DateTime _Date;
        private TOtemplateInstanceVO _TOinstance;
        private TOtemplateInstanceStateTypeVO _State;

        #endregion Private Attributes

        #region Abstract implementations

        public override string SyncName
        {
            get { return "TOtemplateInstanceState"; }
        }

        #endregion Abstract implementations

        #region Proprieties

        public DateTime Date
        {
            get { return _Date; }
            set { _Date = value; }
        }

        /// <summary>
        /// Points back to the owning instance. Nothing here adds the entry to that instance's
        /// States list, so both sides must be set separately.
        /// </summary>
        public TOtemplateInstanceVO TOinstance
        {
            get { return _TOinstance; }
            set { _TOinstance = value; }
        }

        public TOtemplateInstanceStateTypeVO State
        {
            get { return _State; }
            set { _State = value; }
        }

        #endregion Proprieties

        #region Constructors

        public TOtemplateInstanceStateVO() { }

        /// <summary>
        /// Sets Id after the implicit base() call.
        /// </summary>
        public TOtemplateInstanceStateVO(Guid pId) { Id = pId; }

        #endregion Constructors
    }
}
