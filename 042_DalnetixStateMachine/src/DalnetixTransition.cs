namespace Dalnetix.StateMachine
{
    using System.Diagnostics;

    using Welvolor.StateMachine;

    using Spring.Util;

    /// <summary>
    ///     The dalnetix transition.
    /// </summary>
    [DebuggerDisplay("Desc = {Description}")]
    public class DalnetixTransition : Transition
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DalnetixTransition" /> class.
        /// </summary>
        /// <param name="id">
        ///     The id.
        /// </param>
        /// <param name="from">
        ///     The from.
        /// </param>
        /// <param name="to">
        ///     The to.
        /// </param>
        /// <param name="isVirtual">
        ///     The is Virtual.
        /// </param>
        /// <param name="action">
        ///     The action.
        /// </param>
        /// <param name="condition">
        ///     The condition.
        /// </param>
        public DalnetixTransition(string id, IState from, IState to, bool isVirtual, IAction action = null, ICondition condition = null)
            
            : base(id, from, to, isVirtual, action, condition)
        {

        }

        #endregion

        /// <summary>
        ///     Gets or sets the order.
        /// </summary>
        /// <value>The order.</value>
        public int Order { get; set; } = 999;

        /// <summary>
        ///     Code for data serving - to identify transition for example in gui
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets the icon name.
        /// </summary>
        /// <value>
        /// The icon name.
        /// </value>
        public string IconName { get; set; }
    }
}
