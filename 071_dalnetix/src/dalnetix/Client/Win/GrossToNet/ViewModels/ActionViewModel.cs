/*
 * Bindable item with display text, an action key and an IsVirtual flag.
 */
using dalnetix.Client.Presentation.Shared;
using TelsaVio.Core.Values;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class ActionViewModel : BaseViewModel
    {
        public string Text { get; set; }
        public string Action { get; set; }
        public bool IsVirtual { get; set; }
    }
}
