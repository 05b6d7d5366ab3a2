/*
 * Bindable checkbox row for a distributor: Checked raises a ReactiveUI change notification only
 * when its value actually changes, while the id and the name are plain properties.
 */
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class DistributorWithCheckboxViewModel : ReactiveObject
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

        public Guid DistributorId { get; set; }
        public string DistributorName { get; set; }
    }
}
