using dalnetix.Client.Presentation.Shared;

namespace welvolor.dalnetix.Client.Win.Base.Forms.ViewModel
{
    /// <summary>
    /// One entry of the list selector dialog: the text shown, the object it stands for and whether it is checked.
    /// </summary>
    public class ListSelectorItem : BaseViewModel
    {
        private bool _selected;

        public ListSelectorItem(bool selected, string displayName, object value)
        {
            _selected = selected;
            DisplayName = displayName ?? string.Empty;
            Value = value;
        }

        public string DisplayName { get; }

        public object Value { get; }

        public bool Selected
        {
            get => _selected;
            set
            {
                if (_selected == value)
                {
                    return;
                }
                _selected = value;
                RaisePropertyChanged(nameof(Selected));
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>The check box of the dialog's item template binds to this name.</summary>
        public bool IsSelected
        {
            get => Selected;
            set => Selected = value;
        }

        public override string ToString() => DisplayName;
    }
}
