/*
 * Bindable checkbox row with a display label; Checked raises a ReactiveUI change notification only
 * when its value changes.
 */
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class StringWithCheckboxViewModel : ReactiveObject
    {
        private bool _checked;
        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                if (value.Equals(_checked))
                    return;
                _checked = value;
                this.RaisePropertyChanged(nameof(Checked));
            }
        }

        public string DisplayName { get; set; }
    }
}
