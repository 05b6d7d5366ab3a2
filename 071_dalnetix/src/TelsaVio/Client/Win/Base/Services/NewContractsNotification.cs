using welvolor.dalnetix.Client.Win.App.Objects;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// Tells how many contracts wait for the user's reaction, per state; one at a time. Clicking it
    /// opens the contract list (which removes the notice when it opens).
    /// </summary>
    public class NewContractsNotification : Notification
    {
        private readonly string _text;

        public NewContractsNotification(string text)
        {
            _text = text;
        }

        public override string Text => _text;

        public override NotificationImportance Importance => NotificationImportance.High;

        public override void Action()
        {
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Finance_Contract_ContractListFRM);
        }
    }
}
