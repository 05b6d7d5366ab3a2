/*
 * Saves a Pension to the current session's data-owner values whenever the user edits it through a
 * value control, a text box or a combo box in the pension view. Each handler finds the Pension,
 * either from the event argument or from the sender's DataContext, and passes
 * AppSession.Instance.DataOwnerUser.Values to its Save method. Input that is not a Pension is
 * ignored.
 */
using System.Windows;
using System.Windows.Controls;
using TelsaVio.Client.Win.Base.Services;
using Dalnetix.Consulting.Business;
using Dalnetix.Consulting.Business.RisksAndPensions;

namespace Dalnetix.Consulting.Views.RiskAndPensions
{
    /// <summary>
    /// Логика взаимодействия для PensionControl.xaml
    /// </summary>
    public partial class PensionControl : UserControl
    {
        #region -- Ctors ---------------------------------------------------------

        public PensionControl()
        {
            InitializeComponent();
        }

        #endregion
        #region -- Private methods -----------------------------------------------

        private void LabelValueControl_OnValueChanged(object member)
        {

            // This event passes the edited object itself rather than a sender, so only a Pension
            // argument leads to a save.
            if (member is Pension member1)
                member1.Save(AppSession.Instance.DataOwnerUser.Values);
        }

        private void TextBoxBase_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged fires on every edit, so Save runs once per keystroke.
            var member = ((TextBox)sender).DataContext as Pension;
            member?.Save(AppSession.Instance.DataOwnerUser.Values);
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var member = ((ComboBox)sender).DataContext as Pension;
            member?.Save(AppSession.Instance.DataOwnerUser.Values);
        }

        #endregion
    }
}
