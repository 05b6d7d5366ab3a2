/*
 * A user control that forwards its Source dependency property to the view model in DataContext. It
 * follows that view model's Values: the first tab is selected when the list has entries and none
 * otherwise. When DataContext changes it moves its PropertyChanged subscription from the old model
 * to the new one, so only the current model drives the tabs. The button reassigns Values via null
 * to make dependents react to the same list again.
 */
using System.Windows;
using System.Windows.Controls;
using dalnetix.Client.Presentation.Shared;
using TelsaVio.Core.Values;
using Infragistics.Windows.Controls;

namespace dalnetix.Client.Smart.Shared
{
    public partial class UserProfilesEditor : UserControl
    {
        public UserProfilesEditorViewModel ViewModel
        {
            get
            {
                // Null when there is no DataContext; any other type makes the cast throw.
                return (UserProfilesEditorViewModel)this.DataContext;
            }
        }
        public UserProfilesEditor()
        {
            this.InitializeComponent();
        }
        public static readonly DependencyProperty SourceProperty =
    DependencyProperty.Register("Source", typeof(IValueObject), typeof(UserProfilesEditor),
    new FrameworkPropertyMetadata((IValueObject)null, FrameworkPropertyMetadataOptions.None, SourceChanged));

        /// <summary>
        /// Requires DataContext to already hold a view model when Source changes.
        /// </summary>
        private static void SourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((UserProfilesEditor)d).ViewModel.Source = (IValueObject)e.NewValue;
        }

        public IValueObject Source
        {
            get { return (IValueObject)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var val = ViewModel.Values;
            // Passing through null makes the final assignment a change from null rather than a
            // same-value set.
            ViewModel.Values = null;
            ViewModel.Values = val;
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unhooking the old model keeps it from steering this control's tabs.
            if (e.OldValue is UserProfilesEditorViewModel oldViewModel)
            {
                oldViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }

            if (this.ViewModel != null)
            {
                this.ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.Values))
            {
                // Two entries give index 0; an empty or null list gives -1, leaving no tab
                // selected.
                tabMain.SelectedIndex = ViewModel.Values != null && ViewModel.Values.Count > 0 ? 0 : -1;
            }
        }
        public static void DummyMethod() 
        { 
        }
    }
}
