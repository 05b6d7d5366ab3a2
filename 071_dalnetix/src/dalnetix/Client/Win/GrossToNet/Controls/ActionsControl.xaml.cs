/*
 * Runs a workflow action on the discount being edited. The click handler disables the host window,
 * stops if the view model reports validation errors, and builds a DTO. It then sends the action
 * through the view model's large-action path or its normal path, chosen by item count. On the
 * normal path the server may answer UserActionRequired with a prompt kind. The control asks the
 * user and sends the action again with a reply keyword. ShowActionResult reports the outcome,
 * passes the result to ActionPerformedCommand and re-enables the window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Controls
{
    public partial class ActionsControl : IBaseControl<DiscountViewModelBase>
    {
        /// <summary>
        /// Only strictly more items than this take the large path: 1000 items go the normal way,
        /// 1001 go through PerformLargeAction.
        /// </summary>
        private const int MaxItems = 1000;

        public ActionsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Casts DataContext directly, so it is null while no context is set and throws if the
        /// context is of another type.
        /// </summary>
        public DiscountViewModelBase ViewModel { get { return (DiscountViewModelBase)DataContext; } }

        /// <summary>
        /// Has no body; it only satisfies IBaseControl.
        /// </summary>
        public void Initialize(params object[] parameters)
        {
            
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The whole window is disabled for the round trip so no second action can start
            // meanwhile. Every branch below must set IsEnabled back, directly or through
            // ShowActionResult.
            var window = Window.GetWindow(this);
            window.IsEnabled = false;

            var button = (Button)sender;
            // The clicked button's DataContext must be an ActionViewModel; its Action value is
            // what gets sent.
            var action = (ActionViewModel)button.DataContext;

            // No DTO is built and no callback will run, so the window is re-enabled here before
            // returning.
            if (!string.IsNullOrEmpty(ViewModel.Error))
            {
                AppMessageBox.Show(window, Seltevan.Common.Utils.SharedStringsHelper.Text("msg_G2NValidationErrors", "Akci nelze provést, vstupní položky obsahují chyby:") + "\r\n" + ViewModel.Error);
                window.IsEnabled = true;
                return;
            }

            var disc = ViewModel.CreateDto();

            if (disc.Items.Count > MaxItems)
            {
                // The large path handles no prompts. Its callback only reports the result,
                // notifies the command, clears BusyMessage and re-enables the window.
                ViewModel.PerformLargeAction(action.Action, disc, (ret) =>
                {
                    if (ret.Result == Core.Dto.StateMachineActionResult.Valid)
                    {
                        AppMessageBox.Show(window, Seltevan.Common.Utils.SharedStringsHelper.Text("msg_ActionCompleted", "Akce provedena"), "Inception", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        var text = Seltevan.Common.Utils.SharedStringsHelper.Text("msg_G2NActionFailed", "Podmínku se nepodařilo odeslat");
                        if (ret.Messages != null && ret.Messages.Any())
                        { 
                            text += "\n:" + string.Join(Environment.NewLine, ret.Messages);
                        }
                        AppMessageBox.Show(window, text, "Inception", MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                    // Here the command receives ret.Data, the DTO. ShowActionResult passes the
                    // whole result object instead.
                    if (ActionPerformedCommand != null && ActionPerformedCommand.CanExecute(null))
                    {
                        ActionPerformedCommand.Execute(ret.Data);
                    }

                    ViewModel.BusyMessage = "";
                    window.IsEnabled = true;
                    return;
                });
                return;
            }

            ViewModel.PerformAction(action.Action, disc, (ret) =>
            {
                // A prompt is recognised only with more than two messages: index 1 holds the
                // prompt kind and the last entry the text shown to the user. For example, [a,
                // "OKCANCEL", text] is handled, while [a, "OKCANCEL"] falls through to
                // ShowActionResult.
                if (ret != null && ret.Result == Core.Dto.StateMachineActionResult.UserActionRequired && ret.Messages.Count > 2)
                {
                    switch (ret.Messages[1])
                    {
                        case "INTERSECTION_APPROVED":
                            // With a collision list, the user reviews it in a modal window before
                            // replying.
                            if (ret.Data.Collisions != null && ret.Data.Collisions.Any())
                            {
                                var cl = new CollisionListControl();
                                var win = new Window()
                                {
                                    Title = "Přehled kolizních podmínek",
                                    Content = cl,
                                    Width = 850,
                                    DataContext = ret.Data.Collisions
                                };
                                win.ShowDialog();

                                // Ending all intersections is requested when at least one
                                // collision row is checked. The reply keyword depends only on
                                // whether OK was pressed in the list.
                                ret.Data.EndAllIntersectionsOnAction = ret.Data.Collisions.Any(x => x.IsChecked);
                                // Replies pass ShowActionResult as the callback, so a further
                                // prompt in answer is shown as a failure, not handled.
                                ViewModel.PerformAction(action.Action, ret.Data, ShowActionResult, cl.Confirmed ? "INTERSECTION_APPROVED" : "INTERSECTION_REJECTED");
                                return;
                            }
                            else
                            {
                                // Yes approves; No and Cancel both reject. This branch resends
                                // disc, the DTO built before the first call, not ret.Data.
                                var res = AppMessageBox.Show(ret.Messages.Last(), "Pozor", MessageBoxButton.YesNoCancel);
                                ViewModel.PerformAction(action.Action, disc, ShowActionResult, res == MessageBoxResult.Yes ? "INTERSECTION_APPROVED" : "INTERSECTION_REJECTED");
                                return;
                            }
                        case "INTERSECTION_REMOVE_PRODUCTS":
                            {
                                // The three buttons map to three replies: Yes removes colliding
                                // products, OK removes colliding customer numbers, and No rejects.
                                var drr = welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.StyledDialog.Show(null, "Pozor", ret.Messages.Last(), welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.StyledDialogImage.Information,
                            new welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.StyledDialogButton("Odebrat kolizní Produkty", System.Windows.Forms.DialogResult.Yes, true),
                            new welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.StyledDialogButton("Odebrat kolizní Zákaznická čísla", System.Windows.Forms.DialogResult.OK),
                            new welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.StyledDialogButton("Ok", System.Windows.Forms.DialogResult.No, false, true));

                                ViewModel.PerformAction(action.Action, ret.Data, ShowActionResult, 
                                    drr == System.Windows.Forms.DialogResult.Yes ? "INTERSECTION_REMOVE_PRODUCTS" :
                                    drr == System.Windows.Forms.DialogResult.OK ? "INTERSECTION_REMOVE_ZC" : "INTERSECTION_REJECTED");
                                return;
                            }
                        case "OKCANCEL":
                            {
                                var drr = welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.StyledDialog.Show(null, "Pozor", ret.Messages.Last(), welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.StyledDialogImage.Information,
                            new welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.StyledDialogButton(dalnetix.Client.Win.SharedStrings.Resources.Strings.btnCancel, System.Windows.Forms.DialogResult.Cancel, false, true),
                            new welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.StyledDialogButton(dalnetix.Client.Win.SharedStrings.Resources.Strings.btnOK, System.Windows.Forms.DialogResult.OK, true));
                                // Only OK resends. On cancel nothing is resent and no message is
                                // shown. The command gets the whole result and the window is
                                // re-enabled here.
                                if (drr == System.Windows.Forms.DialogResult.OK)
                                {
                                    ViewModel.PerformAction(action.Action, ret.Data, ShowActionResult, "OKCANCEL");
                                }
                                else
                                {
                                    if (ActionPerformedCommand != null && ActionPerformedCommand.CanExecute(null) && ret != null)
                                    {
                                        ActionPerformedCommand.Execute(ret);
                                    }

                                    window.IsEnabled = true;
                                }
                            }
                            return;
                            // Unknown prompt kinds fall through to ShowActionResult, which shows the
                            // messages and re-enables the window.
                            default:
                                break;
                    }
                }

                // Reached for a null result, a Valid result, any other outcome, or a prompt
                // without enough messages.
                ShowActionResult(ret);
            });
        }

        /// <summary>
        /// A null result counts as a failure: the error text is shown but the command is skipped.
        /// The window is re-enabled in every case.
        /// </summary>
        private void ShowActionResult(ActionResultDto<G2NDiscountDto> ret)
        {
            var window = Window.GetWindow(this);
            if (ret != null && ret.Result == Core.Dto.StateMachineActionResult.Valid)
            {
                AppMessageBox.Show(window, "Akce provedena", "Inception", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                var text = "Podmínku se nepodařilo odeslat";
                if (ret?.Messages != null && ret.Messages.Any())
                {
                    // Each server message goes on its own line under the fixed failure text.
                    text += "\nZ důvodu:\n" + string.Join(Environment.NewLine, ret.Messages);
                }
                AppMessageBox.Show(window, text, "Inception", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            if (ActionPerformedCommand != null && ActionPerformedCommand.CanExecute(null) && ret != null)
            {
                ActionPerformedCommand.Execute(ret);
            }

            window.IsEnabled = true;
        }

        /// <summary>
        /// The action list is reloaded each time the DataContext is replaced. Nothing runs after
        /// the await, so leaving the UI context with ConfigureAwait(false) affects no later code
        /// here.
        /// </summary>
        private async void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            await ViewModel.LoadActions().ConfigureAwait(false);
        }


        #region ActionPerformedCommand
        /// <summary>
        /// Bindable command notified after an action. Its parameter is the DTO on the large path
        /// and the ActionResultDto on the others, and CanExecute is always queried with null.
        /// </summary>
        public System.Windows.Input.ICommand ActionPerformedCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(ActionPerformedCommandProperty); }
            set { SetValue(ActionPerformedCommandProperty, value); }
        }

        public static DependencyProperty ActionPerformedCommandProperty = DependencyProperty.Register(nameof(ActionPerformedCommand), typeof(System.Windows.Input.ICommand), typeof(ActionsControl));
        #endregion
    }
}
