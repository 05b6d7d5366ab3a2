namespace Dalnetix.StateMachine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;

    using Welvolor.StateMachine;

    using Dalnetix.Common.Domain;
    using Dalnetix.Core.Domain;
    using Dalnetix.StateMachine.Dao.Contract;
    using Dalnetix.StateMachine.Domain;

    using Serilog;

    using Spring.Util;

    using ServiceLocator = Dalnetix.Core.ServiceLocator;

    /// <summary>The dalnetix model reader.</summary>
    public partial class DalnetixModelReader : IStateModelPersistenceSupport
    {
        #region Constants

        /// <summary>The save transition key.</summary>
        public const string SaveTransitionKey = "__SAVE__";

        /// <summary>The start state id.</summary>
        public const string StartStateId = "__START__";

        #endregion

        #region Static Fields

        /// <summary>The log.</summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<DalnetixModelReader>();

        /// <summary>Virtual index transition id</summary>
        private static readonly Guid VirtualTransitionNamespace = new("04a59c30-f489-4d6c-90b6-71ca818dcab1");

        #endregion

        #region Fields

        /// <summary>The _group key.</summary>
        protected string _groupKey;

        #endregion

        #region Public Properties

        /// <summary>Save transition can have fixed id. This used for ui to handle it as standart save opeartion</summary>
        public string SaveTransitionId { get; set; }


        /// <summary>
        ///     Gets or sets the action filter.
        /// </summary>
        /// <value>The action filter.</value>
        public IList<string> ActionFilter { get; set; }

        /// <summary>Gets or sets the state shift dao.</summary>
        public IStateShiftDao StateShiftDao { get; set; }

        /// <summary>Gets or sets the state right dao.</summary>
        public IStateRightDao StateRightDao { get; set; }

        /// <summary>Gets or sets a value indicating whether use state shift key as description.</summary>
        public bool UseStateShiftKeyAsDescription { get; set; }

        /// <summary>
        ///     Gets or sets the alias to be used to find corect configurations. Only used when look at the spring settings.
        /// </summary>
        public string Alias { get; set; }

        #endregion

        #region Implicit Interface Implementations

        #region IStateModelPersistenceSupport

        /// <summary>The persist.</summary>
        /// <param name="obj">The obj.</param>
        /// <exception cref="NotSupportedException"></exception>
        public void Persist(IStateModel obj)
        {
            throw new NotSupportedException();
        }

        #endregion

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     State model builder for clean new state. Normaly not save action is based on conditions. This force a save
        ///     transition
        /// </summary>
        public string InitialSaveAction { get; set; }

        /// <summary>
        /// Gets or sets the default save action .
        /// </summary>
        public string SaveAction { get; set; }

        public string EntryAction { get; set; }

        /// <summary>
        /// Gets or sets the force save when no non new state rights found.
        /// That means we don't have any condition / thus having state without any handling for edit
        /// Normaly you will need to place there condition that always evaluates to true
        /// </summary>
        public string NotNewConditionEdit { get; set; }

        /// <summary>
        /// Gets or sets the not new condition.
        /// Condition must evaluate that object is saved in database - mean saved state
        /// </summary>
        public string NotNewCondition { get; set; }

        /// <summary>
        /// Gets or sets the state shift right condition.
        /// </summary>
        public string StateShiftRightCondition { get; set; }

        #region IPersistenceSupport

        /// <summary>The get persisted.</summary>
        /// <param name="id">The id.</param>
        /// <returns>The <see cref="IStateModel" />.</returns>
        public virtual IStateModel GetPersisted(object id)
        {
            Log.Debug("Deserializing FSM model");
            // The id is used as the group key for every object name built below; a non-string id
            // leaves the key null, so names then fall back to the alias only.
            this._groupKey = id as string;
            AssertUtils.ArgumentNotNull(id, "id");

            // One row per configured shift; each row becomes one transition between two states,
            // and a row with no source type starts from the shared start state.
            var shifts = this.StateShiftDao.GetStateModel(_groupKey);

            var statesD = new Dictionary<string, IState>();
            // total states in grafie
            var transitions = new List<ITransition>();

            foreach (var ss in shifts)
            {
                // remove state shift in filter
                if (this.ActionFilter != null && this.ActionFilter.Any(x => x.Equals(ss.ShiftActionKey)))
                {
                    continue;
                }

                // state from
                var ssfrom = this.CreateState(ss.StateFrom);
                var ssto = this.CreateState(ss.StateTo);

                // replace with alredy craeat state to have same instance
                if (statesD.ContainsKey(ssfrom.Id))
                {
                    ssfrom = (State)statesD[ssfrom.Id];
                }

                if (statesD.ContainsKey(ssto.Id))
                {
                    ssto = (State)statesD[ssto.Id];
                }

                // transition
                var shiftactions = ActionKey.Parse(ss.ShiftActionKey);
                var ssact = this.CreateAction(shiftactions, ssfrom);
                // The right condition gets the "not new" check only when the shift does not leave
                // the start state, so shifts out of the start state stay open to unsaved objects.
                var sscond = this.CreateCondition(ss.StateShiftsRight, ssfrom.IsInitialState, shiftactions, ss.Key);
                // Preconditions are appended after the role check, so they are evaluated after the
                // rights condition within the composite.
                sscond = this.AppendPreConditions(sscond, ss.PreConditionKey, shiftactions);

                var t = new DalnetixTransition(ss.Id.ToString(), ssfrom, ssto, false, ssact, sscond);
                // Description doubles as a lookup key elsewhere (save transitions are found by
                // it), so switching to the shift key changes what the user interface and save
                // lookup see.
                t.Description = this.UseStateShiftKeyAsDescription ? ss.Key : ss.Name;
                t.IconName = ss.IconName;
                t.Code = ss.Key;
                t.Order = ss.Sorder;

                if (!statesD.ContainsKey(ssfrom.Id))
                {
                    statesD.Add(ssfrom.Id, ssfrom);
                }

                if (!statesD.ContainsKey(ssto.Id))
                {
                    statesD.Add(ssto.Id, ssto);
                }

                transitions.Add(t);
            }

            // for each state
            var states = statesD.Values.ToList();
            // The start state is skipped: it has no stored rights and gets no save, role or final
            // handling.
            foreach (var state in states)
            {
                if (state.IsInitialState) {
                    continue;
                }

                // State ids other than the start state are type ids formatted as Guid strings, so
                // this parse holds only for them.
                var rights = this.StateRightDao.GetRights(new Guid(state.Id));
                // add save for new
                // ake sureit has any new state transitions

                if (transitions.Any(t => t.From.IsInitialState && t.To.Id == state.Id))
                {
                    ICondition con = new IsNewCondition();

                    var ssnew = ServiceLocator.Locator.Get<IAction>(this.InitialSaveAction);
                    
                    var t = new DalnetixTransition(SaveTransitionKey, state, state, true, ssnew, con);
                    t.Description = SaveTransitionKey;
                    t.Code = SaveTransitionKey;
                    transitions.Add(t);
                }

                // has not edit rights but has save fallbak action (fort state withou rights for edit)
                if (this.SaveAction != null)
                {
                    
                    var cond = ServiceLocator.Locator.Get<ICondition>(this.NotNewConditionEdit);
                    ICondition con = this.CreateStateCondition(rights, cond);
                    

                    var ssact = ServiceLocator.Locator.Get<IAction>(this.SaveAction);
                    // Without a fixed SaveTransitionId this uses the state id, so each state's
                    // save transition has a different id; the user interface can still find it by
                    // the save key description.
                    var transitionId = state.Id.ToString();
                    if (!string.IsNullOrEmpty(this.SaveTransitionId))
                    {
                        transitionId = this.SaveTransitionId;
                    }
                    var t = new DalnetixTransition(transitionId, state, state, true, ssact, con);
                    t.Description = SaveTransitionKey;
                    t.Code = SaveTransitionKey;
                    transitions.Add(t);
                }

                // by group
                foreach (var g in rights.GroupBy(r => r.Role.RoleDefinition.Code))
                {
                    IAction actexec = null;
                    ICondition condexec = null;
                    var aobj = g.Key + "_Action";
                    if (!string.IsNullOrEmpty(this.Alias))
                    {
                        aobj = this.Alias + "_" + aobj;
                    }

                    var cobj = g.Key + "_Condition";
                    if (!string.IsNullOrEmpty(this.Alias))
                    {
                        cobj = this.Alias + "_" + cobj;
                    }

                    try
                    {
                        if (ServiceLocator.Locator.ContainsObject(aobj))
                        {
                            actexec = ServiceLocator.Locator.Get<IAction>(aobj);
                        }

                        if (ServiceLocator.Locator.ContainsObject(cobj))
                        {
                            condexec = ServiceLocator.Locator.Get<ICondition>(cobj);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Warning(e, "Can't find full configuration for {Right}", g.Key);
                    }

                    if (actexec != null)
                    {
                        if (condexec != null)
                        {
                            this.FillRoles(condexec, g.ToList());
                        }
                        else
                        {
                            // A configured action without a condition is always allowed, with no
                            // role check.
                            condexec = new TrueCondition();
                        }

                        var t = new DalnetixTransition(
                            this.CreateVirtualTransitionId(state, g.Key),
                            state,
                            state,
                            true,
                            actexec,
                            condexec);
                        t.Description = g.Key;
                        t.Code = g.Key;
                        transitions.Add(t);
                    }
                }

                // Runs after all transitions for this state were added, but transitions of states
                // handled later are already in the list too since shifts were all read first.
                this.MarkFinal(state, transitions);
            }

            var model = new StateModel(states, transitions);
            return model;
        }
        #endregion

        #endregion

        #region Methods

        /// <summary>The append pre conditions.</summary>
        /// <param name="con">The con.</param>
        /// <param name="preConditionKey">The pre condition key.</param>
        /// <param name="actions">List of all actions in shifs</param>
        /// <returns>The <see cref="CompositeCondition" />.</returns>
        protected virtual CompositeCondition AppendPreConditions(CompositeCondition con, string preConditionKey, IList<ActionKey> actions)
        {
            // Key format is "name:param|name:param"; empty segments are skipped and only the text
            // after the first colon is passed as the parameter.
            if (string.IsNullOrWhiteSpace(preConditionKey))
            {
                return con;
            }

            var ks = preConditionKey.Split('|', StringSplitOptions.RemoveEmptyEntries);

            foreach (string key in ks)
            {
                var conds = key.Split(':');

                ICondition cond = null;
                // Object name is "<alias>_<name>", or "<groupKey>_<name>" when no alias is set; an
                // unknown name is silently ignored.
                string objid = $"{this.Alias ?? this._groupKey}_{conds[0]}";
                if (ServiceLocator.Locator.ContainsObject(objid))
                {
                    try
                    {
                        cond = ServiceLocator.Locator.Get<ICondition>(objid);
                        // The full segment, parameter included, becomes the condition id.
                        cond.Id = key;
                    }
                    catch (Spring.Objects.Factory.NoSuchObjectDefinitionException ex)
                    {
                        Log.Warning(ex, "Unable to find object: {0}", objid);
                    }
                }

                if (cond != null)
                {
                    if (conds.Length > 1)
                    {
                        if (cond is DalnetixCondition actionobj)
                        {
                            actionobj.SetParams(conds[1]);
                        }
                    }

                    con.Conditions.Add(cond);
                }
            }

            return con;
        }

        /// <summary>The create condition.</summary>
        /// <param name="rights">The rights.</param>
        /// <param name="frominit">The frominit.</param>
        /// <param name="shiftkey">The stateshiftaction key</param>
        /// <param name="key">The key.</param>
        /// <returns>The <see cref="CompositeCondition" />.</returns>
        protected virtual CompositeCondition CreateCondition(IList<StateShiftRight> rights, bool frominit, IList<ActionKey> shiftkey, string key)
        {
            var con = ServiceLocator.Locator.Get<CompositeCondition>("CompositeCondition");

            // Filled with every role that holds a right on this shift; the spring definition
            // decides whether a fresh instance is returned per call.
            var src = ServiceLocator.Locator.Get<StateShiftRightCondition>(this.StateShiftRightCondition);

            foreach (var x in rights.Select(x => x.Role))
            {
                src.AddRole(x.RoleDefinition.Code);
                src.AddRoleId(x.Id);
            }

            if (!frominit)
            {
                // add not new condition
                var ccnew = ServiceLocator.Locator.Get<ICondition>(this.NotNewCondition);

                con.Conditions.Add(ccnew);
            }

            con.Conditions.Add(src);

            return con;
        }

        protected virtual ICondition CreateStateCondition(IList<StateRight> rights, ICondition cond)
        {
            // Only the children of a composite are filled; a plain condition is returned unchanged
            // without roles.
            if (cond is CompositeCondition)
            {
                foreach (var c in (cond as CompositeCondition).Conditions)
                {
                    this.FillRoles(c, rights);
                }
            }

            return cond;
        }

        /// <summary>The fill roles.</summary>
        /// <param name="cond">The cond.</param>
        /// <param name="rights">The rights.</param>
        protected virtual void FillRoles(ICondition cond, IList<StateRight> rights)
        {
            // fill conditions with roles
            if (cond is StateShiftRightCondition)
            {
                var strc = (StateShiftRightCondition)cond;
                foreach (var x in rights.Select(x => x.Role))
                {
                    strc.AddRole(x.RoleDefinition.Code);
                    strc.AddRoleId(x.Id);
                }
            }
            
            else if (cond is CompositeCondition)
            {
                foreach (var x in ((CompositeCondition)cond).Conditions)
                {
                    this.FillRoles(x, rights);
                }
            }
        }

        /// <summary>The create action.</summary>
        /// <param name="shiftact">The shiftact.</param>
        /// <param name="from">The from.</param>
        /// <returns>The <see cref="IAction" />.</returns>
        protected virtual IAction CreateAction(IList<ActionKey> shiftact, IState from)
        {
            IList<IAction> l = new List<IAction>();

            foreach (ActionKey ssact in shiftact)
            {
                IAction act = null;
                // Same naming rule as preconditions: "<alias or groupKey>_<key>".
                var objects = $"{this.Alias ?? this._groupKey}_{ssact.Key}";

                if (ServiceLocator.Locator.ContainsObject(objects))
                {
                    try
                    {
                        act = ServiceLocator.Locator.Get<IAction>(objects);
                        act.Id = ssact.Key;
                    }
                    catch (Spring.Objects.Factory.NoSuchObjectDefinitionException ex)
                    {
                        Log.Warning(ex, "Unable to find action {0}", objects);
                    }
                }

                // Missing actions fall back to the shared DefaultAction so the shift still has
                // something to run.
                if (act == null)
                {
                    act = ServiceLocator.Locator.Get<IAction>("DefaultAction");
                    act.Id = "DefaultAction";
                }

                if (ssact.HasParams)
                {
                    if (act is DalnetixAction actionobj)
                    {
                        actionobj.SetParams(ssact.FirstParam);
                    }
                }


                // replace default olny
                if (act.Id == "DefaultAction")
                {
                    if (!l.Contains(act))
                    {
                        l.Add(act);
                    }
                }
                else
                {
                    l.Add(act);
                }
            }

            // Empty only when the key string held no segments, which leaves the transition without
            // an action.
            if (l.Count == 0)
            {
                return null;
            }

            if (l.Count == 1)
            {
                return l[0];
            }

            // With several actions later ones are skipped once one fails.
            return new CompositeAction(l) { StopOnFail = true, };
        }

        /// <summary>
        /// Create stable id based on state, name, key. This is for virtual transitions
        /// </summary>
        protected virtual string CreateVirtualTransitionId(IState state, string code)
        {
            // Same group, state and role code always give the same id, so the user interface can
            // refer to the transition across model reloads.
            var key = $"{this.Alias ?? _groupKey}|{state.Id}|{code}";
            return CreateNameBasedGuid(VirtualTransitionNamespace, key).ToString();
        }

        /// <summary>
        /// Name-based Guid (RFC 4122 version 5, SHA-1): the same namespace and name always give the
        /// same Guid.
        /// </summary>
        protected static Guid CreateNameBasedGuid(Guid namespaceId, string name)
        {
            var nameBytes = System.Text.Encoding.UTF8.GetBytes(name);
            var hash = SHA1.HashData([.. namespaceId.ToByteArray(bigEndian: true), .. nameBytes]);
            hash[6] = (byte)((hash[6] & 0x0F) | 0x50);
            hash[8] = (byte)((hash[8] & 0x3F) | 0x80);
            return new Guid(hash.AsSpan(0, 16), bigEndian: true);
        }
       
        /// <summary>The create state.</summary>
        /// <param name="dramerexType">The be i type.</param>
        /// <returns>The <see cref="State" /> .</returns>
        protected virtual State CreateState(DramerexType dramerexType)
        {
            State st;

            if (dramerexType == null)
            {
                // Null type means the start state; all such rows share the id "__START__".
                st = new State(StartStateId, true, false, null, null);
            }
            else
            {
                st = new State(dramerexType.Id.ToString(), false, false, null, null);
                st.Description = dramerexType.Name;
            }

            return st;
        }

        /// <summary>The create entry action.</summary>
        /// <returns>The <see cref="IAction" />.</returns>
        protected virtual IAction CreateEntryAction()
        {
            IAction act = ServiceLocator.Locator.Get<IAction>(this.EntryAction);
            act.Id = act.GetType().Name;

            return act;
        }

        #region Non-Public Methods

        /// <summary>The mark final.</summary>
        /// <param name="state">The state.</param>
        /// <param name="list">The list.</param>
        private void MarkFinal(IState state, IList<ITransition> list)
        {
            // A state is final when its only outgoing transitions are save ones; only transitions
            // described with the save key are ignored, so role transitions count as exits.
            var noExit = !list.Any(x => x.From.Id == state.Id && x.Description != SaveTransitionKey);

            if (noExit)
            {
                state.IsTerminationState = true;
            }
        }

        #endregion

        #endregion
    }
}
