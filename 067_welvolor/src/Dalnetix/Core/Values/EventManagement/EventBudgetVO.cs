/*
 * Holds one budget line of an event: the event, cost center, expense type, price, description,
 * order value, currency and owner. Unlike EventExpenseVO, every setter here stores the value and
 * then calls the inherited RaisePropertyChanged with the property's own name. The setters do not
 * compare the old and new values, so assigning an equal value still raises the notification.
 */
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace dalnetix.Core.Values.EventManagement
{
    public class EventBudgetVO: welvolor.dalnetix.Core.Values.BaseNotificationVO
    {
        #region Properites

        private EventVO _event;
        public EventVO Event
        {
            get { return _event; }
            set
            {
                _event = value;
                // The string passed must match the property name exactly; renaming a property
                // without updating its string would send a name that no longer matches.
                RaisePropertyChanged("Event");
            }
        }

        private CostCenterVO _costCenter;
        public CostCenterVO CostCenter
        {
            get { return _costCenter; }
            set
            {
                _costCenter = value;
                RaisePropertyChanged("CostCenter");
            }
        }

        private EntryTypeVO _expenseType;
        public EntryTypeVO ExpenseType
        {
            get { return _expenseType; }
            set
            {
                _expenseType = value;
                RaisePropertyChanged("ExpenseType");
            }
        }

        /// <summary>
        /// Price and Currency are separate fields, and nothing here converts or checks one against
        /// the other.
        /// </summary>
        private decimal _price;
        public decimal Price
        {
            get { return _price; }
            set
            {
                _price = value;
                RaisePropertyChanged("Price");
            }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                RaisePropertyChanged("Description");
            }
        }

        private int _sorder;
        public int Sorder
        {
            get { return _sorder; }
            set {
                _sorder = value;
                RaisePropertyChanged("Sorder");
            }
        }

        private string _currency;
        public string Currency
        {
            get { return _currency; }
            set {
                _currency = value;
                RaisePropertyChanged("Currency");
            }
        }

        private UserVO _owner;
        public UserVO Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                RaisePropertyChanged("Owner");
            }
        }
        #endregion Properites


        /// <summary>
        /// Always reports 225 and ignores assigned values, since the setter body is empty.
        /// </summary>
        public override int BeTypeNumber
        {
            get { return 225; }
            set
            {

            }
        }

        #region Constructors
        /// <summary>
        /// Creates an instance of EventBudgetVO
        /// </summary>
        public EventBudgetVO() : base()
        {
        }
        #endregion
    }
}
