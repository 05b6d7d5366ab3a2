/*
 * Sets extra email addresses on a form process, either as recipients, copies or blind copies. The
 * shared base parses a parameter string "addresses;flag", where the addresses are comma-separated
 * and the flag is an optional boolean. Each subclass wraps that parsing so that a bad flag is only
 * logged. At execution, each subclass passes every stored address to the matching setter of the
 * context's ICustomEmailProcess view and then records the flag in the matching overwrite property.
 * SetParams must run before execution, because the address list stays null until a non-empty first
 * segment has been parsed.
 */
using Dalnetix.EnumerationTables;
using Dalnetix.StateMachine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.OrgStructure.Service.Contract;
using Welvolor.StateMachine;

namespace PRIVONOR.Eforms.Statemachine
{
    using Log = Serilog.Log;

    /// <summary>
    /// Holds the parsed list and flag for the three concrete actions and executes nothing itself.
    /// </summary>
    public abstract class SetEmailBaseAction : DalnetixAction<FormProcess>
    {
        #region Variables

        /// <summary>
        /// Null until parsing sees a non-empty address segment; entries are kept exactly as split,
        /// with no trimming.
        /// </summary>
        protected List<string> Emails;
        /// <summary>
        /// Defaults to false and stays false when the flag is missing or is not a boolean, because
        /// TryParse writes false when it fails.
        /// </summary>
        protected bool ForceOverwrite;

        #endregion Variables

        #region Constructors

        protected SetEmailBaseAction()
        { }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Example: "first,second;true" yields two addresses and ForceOverwrite true, while "first"
        /// alone leaves the flag false; null or empty input changes neither field.
        /// </summary>
        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);

            if (!String.IsNullOrEmpty(parameters))
            {
                var value = parameters.Split(';');
                if (value.Length >= 1)
                {
                    // An empty first segment, as in ";true", leaves Emails unchanged but still
                    // parses the flag.
                    if (!String.IsNullOrEmpty(value[0]))
                        Emails = value[0].Split(',').ToList();
                    if (value.Length > 1 && !String.IsNullOrEmpty(value[1]))
                        if (!bool.TryParse(value[1], out ForceOverwrite))
                            throw new ArgumentException("Second parameter of action was not recognized as a boolean value ({param2})", value[1]);
                }
            }
        }

        #endregion Overrides
    }

    public class SetEmailCcAction : SetEmailBaseAction
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<SetEmailCcAction>();

        #region Overrides

        /// <summary>
        /// Catches the ArgumentException from the base so that a bad flag does not stop
        /// configuration; by then the addresses are already stored and the flag is false.
        /// </summary>
        public override void SetParams(string parameters)
        {
            try
            {
                base.SetParams(parameters);
            }
            catch (ArgumentException ex)
            {
                Log.Error(ex.Message);
            }
        }

        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default(CancellationToken))
        {
            var currentForm = context.Form;

            // Only a context that also implements ICustomEmailProcess can take addresses; any
            // other context fails with nothing changed.
            var mailFormContext = context as ICustomEmailProcess;
            if (mailFormContext == null)
                return Task.FromResult(AbstractAction.Fail(currentForm));

            try
            {
                // Adds nothing when no addresses were configured. Only a FormatException from
                // SetCc turns into a Fail result.
                Emails?.ForEach(mailFormContext.SetCc);
                // Written only after every address was accepted; when SetCc throws, the flag keeps
                // its earlier value, but the addresses before the failing one have already been
                // passed to SetCc.
                context.OverwriteCc = ForceOverwrite;
            }
            catch (FormatException ex)
            {
                Log.Error(ex.Message);
                return Task.FromResult(AbstractAction.Fail(currentForm));
            }

            return Task.FromResult(AbstractAction.Done(currentForm));
        }

        #endregion Overrides
    }

    public class SetEmailBccAction : SetEmailBaseAction
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<SetEmailBccAction>();

        #region Overrides

        public override void SetParams(string parameters)
        {
            try
            {
                base.SetParams(parameters);
            }
            catch (ArgumentException ex)
            {
                Log.Error(ex.Message);
            }
        }

        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default(CancellationToken))
        {
            var currentForm = context.Form;

            var mailFormContext = context as ICustomEmailProcess;
            if (mailFormContext == null)
                return Task.FromResult(AbstractAction.Fail(currentForm));

            try
            {
                // Same rules as the Cc action, but for blind copies.
                Emails?.ForEach(mailFormContext.SetBcc);
                context.OverwriteBcc = ForceOverwrite;
            }
            catch (FormatException ex)
            {
                Log.Error(ex.Message);
                return Task.FromResult(AbstractAction.Fail(currentForm));
            }

            return Task.FromResult(AbstractAction.Done(currentForm));
        }

        #endregion Overrides
    }

    public class SetEmailRecipientAction : SetEmailBaseAction
    {
        private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<SetEmailRecipientAction>();

        #region Overrides

        public override void SetParams(string parameters)
        {
            try
            {
                base.SetParams(parameters);
            }
            catch (ArgumentException ex)
            {
                Log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Passes each configured address to SetEmailRecipient. A FormatException from it is logged
        /// and becomes Fail, while having no configured addresses still gives Done.
        /// </summary>
        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default(CancellationToken))
        {
            var currentForm = context.Form;

            var mailFormContext = context as ICustomEmailProcess;
            if (mailFormContext == null)
                return Task.FromResult(AbstractAction.Fail(currentForm));

            try
            {
                Emails?.ForEach(mailFormContext.SetEmailRecipient);
                context.OverwriteEmailRecipients = ForceOverwrite;
            }
            catch (FormatException ex)
            {
                Log.Error(ex.Message);
                return Task.FromResult(AbstractAction.Fail(currentForm));
            }

            return Task.FromResult(AbstractAction.Done(currentForm));
        }

        #endregion Overrides
    }
}
