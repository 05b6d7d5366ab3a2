/*
 * Relays expense entry actions between parts of the client through one lazily created shared
 * instance. Code that changes an entry calls OnExpenseEntryAction with args holding the entry and
 * an action kind, and every handler subscribed to OnExpenseEntryActionHandler receives them.
 */
using System;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary
{
    public class ExpenseEvents
    {
        /// <summary>
        /// Singleton Instance
        /// </summary>
        private static ExpenseEvents s_Instance = null;

        /// <summary>
        /// Private Constructor
        /// </summary>
        private ExpenseEvents()
        {
        }
        /// <summary>
        /// Returns Singleton Instance
        /// </summary>
        /// <value>Singleton</value>
        public static ExpenseEvents Instance
        {
            get
            {
                // Once the instance exists, reads skip the lock entirely.
                if (s_Instance == null)
                {
                    lock ((typeof(ExpenseEvents)))
                    {
                        // Checked again inside the lock so that two threads passing the outer
                        // check together create only one instance.
                        if (s_Instance == null)
                        {
                            s_Instance = new ExpenseEvents();
                        }
                    }
                }
                return s_Instance;
            }

        }

        public delegate void ExpenseEntryActionEventHandler(object sender, ExpenseEntryEventArgs e);

        public event ExpenseEntryActionEventHandler? OnExpenseEntryActionHandler;

        public void OnExpenseEntryAction(ExpenseEntryEventArgs e)
        {
            // With no subscribers, raising the action does nothing.
            if (OnExpenseEntryActionHandler != null)
            {
                // Handlers receive the shared hub as sender, not the code that raised the action.
                OnExpenseEntryActionHandler(this, e);
            }
        }

        public class ExpenseEntryEventArgs : EventArgs
        {
            public TelsaVio.Core.Values.Finance.ExpenseDiary.EntryVO Entry { get; set; }
            public EntryAction EntryAction { get; set; }


            public ExpenseEntryEventArgs(TelsaVio.Core.Values.Finance.ExpenseDiary.EntryVO entry, EntryAction entryAction)
            {
                Entry = entry;
                EntryAction = entryAction;
            }
        }

        public enum EntryAction
        {
            /// <summary>
            /// None comes first, so an unset EntryAction defaults to None.
            /// </summary>
            None, ExpenseEntryWithPaidVisaUpdated, ExpenseEntryWithPaidVisaDeleted, Added, Changed
        }

    }
}
