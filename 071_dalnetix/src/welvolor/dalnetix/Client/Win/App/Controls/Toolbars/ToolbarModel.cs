using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace welvolor.dalnetix.Client.Win.App.Controls.Toolbars
{
    /// <summary>
    /// Change notification for the toolbar model objects.
    /// </summary>
    public abstract class ToolbarObservable : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised for the changed property and for any computed property that depends on it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns false without notifying when the value is equal, which lets callers raise
        /// dependent notifications only on a real change.
        /// </summary>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(name);
            return true;
        }

        protected void OnPropertyChanged(string name)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// A single item on the toolbar: caption, tooltip, image and display mode, with a
    /// <see cref="Click"/> callback instead of a command.
    /// </summary>
    public class ToolbarItem : ToolbarObservable
    {
        private string _caption;
        private string _toolTip;
        private string _imageName;
        private ImageSource _image;
        private ToolbarDisplay _display;
        private bool _isChecked;
        private ToolbarComboItem _selectedComboItem;
        private bool _isEnabled = true;
        private bool _isVisible = true;
        private double _width = double.NaN;

        public ToolbarItem(string key, ToolbarItemKind kind)
        {
            Key = key;
            Kind = kind;
        }

        /// <summary>Stable identity of the item.</summary>
        public string Key { get; }

        public ToolbarItemKind Kind { get; }

        /// <summary>Free for the application's own purposes.</summary>
        public object Tag { get; set; }

        public string Caption
        {
            get => _caption;
            set
            {
                // ToolTip falls back to the caption, so a caption change can change the tooltip
                // too.
                if (Set(ref _caption, value))
                    OnPropertyChanged(nameof(ToolTip));
            }
        }

        public string ToolTip
        {
            // An explicit tooltip wins; null means the caption is shown.
            get => _toolTip ?? _caption;
            set => Set(ref _toolTip, value);
        }

        /// <summary>
        /// The caller-side image name, e.g. "paper_plane_16x16.png". Setting it resolves
        /// <see cref="Image"/> through <see cref="ToolbarIcons.Get"/>.
        /// </summary>
        public string ImageName
        {
            get => _imageName;
            set
            {
                // Setting the same name again does not resolve the icon anew; an unresolved name
                // sets Image to null.
                if (Set(ref _imageName, value))
                    Image = ToolbarIcons.Get(value);
            }
        }

        /// <summary>The resolved icon. Null when the name resolves to nothing.</summary>
        public ImageSource Image
        {
            get => _image;
            set
            {
                // ShowImage and ShowText both depend on whether an image exists.
                if (Set(ref _image, value))
                    OnDisplayChanged();
            }
        }

        public ToolbarDisplay Display
        {
            get => _display;
            set
            {
                if (Set(ref _display, value))
                    OnDisplayChanged();
            }
        }

        /// <summary>
        /// Whether the icon is to be drawn. False when no image was resolved or
        /// <see cref="Display"/> is <see cref="ToolbarDisplay.TextOnly"/>.
        /// </summary>
        public bool ShowImage => _image != null && _display != ToolbarDisplay.TextOnly;

        /// <summary>Whether the caption is to be drawn.</summary>
        public bool ShowText => _display != ToolbarDisplay.ImageOnly || _image == null;

        public bool IsEnabled
        {
            get => _isEnabled;
            set => Set(ref _isEnabled, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => Set(ref _isVisible, value);
        }

        /// <summary>Toggle buttons only.</summary>
        public bool IsChecked
        {
            get => _isChecked;
            set => Set(ref _isChecked, value);
        }

        /// <summary>
        /// Display width in device-independent units; <see cref="double.NaN"/> by default.
        /// </summary>
        public double Width
        {
            // NaN leaves the width to layout.
            get => _width;
            set => Set(ref _width, value);
        }

        /// <summary>The combo's items.</summary>
        public ObservableCollection<ToolbarComboItem> ComboItems { get; } = new();

        /// <summary>
        /// The selected combo entry; raises <see cref="SelectionChanged"/> when it changes.
        /// </summary>
        public ToolbarComboItem SelectedComboItem
        {
            get => _selectedComboItem;
            set
            {
                // Fires only on an actual change; selecting the current entry again raises
                // nothing.
                if (Set(ref _selectedComboItem, value))
                {
                    OnPropertyChanged(nameof(SelectedValue));
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The value of the <see cref="SelectedComboItem"/>, or null when nothing is selected.
        /// </summary>
        public object SelectedValue => _selectedComboItem?.Value;

        /// <summary>
        /// Forwarded by the owning group as ItemClick once the item is in its Items.
        /// </summary>
        public event EventHandler Click;

        /// <summary>Fires when a different <see cref="ComboItems"/> entry is selected.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Invokes <see cref="Click"/> as if the user had pressed the button.
        /// </summary>
        public void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Raised after either Image or Display changes, as both computed flags read those two
        /// fields.
        /// </summary>
        private void OnDisplayChanged()
        {
            OnPropertyChanged(nameof(ShowImage));
            OnPropertyChanged(nameof(ShowText));
        }
    }
}
