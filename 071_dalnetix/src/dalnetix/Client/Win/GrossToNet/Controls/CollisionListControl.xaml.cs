/*
 * Shows a list of collision results in the window that hosts it and records the user's decision.
 * OK sets Confirmed and closes that window. Cancel closes it with Confirmed still false, so
 * callers read Confirmed after ShowDialog returns. A row button opens the colliding discount.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dalnetix.Client.Win.GrossToNet.Controls
{
    /// <summary>
    /// Interakční logika pro CollisionListControl.xaml
    /// </summary>
    public partial class CollisionListControl : UserControl
    {
        public bool Confirmed { get; set; }

        public CollisionListControl()
        {
            InitializeComponent();
        }

        private void Button_Click_OK(object sender, RoutedEventArgs e)
        {
            Confirmed = true;
            var window = Window.GetWindow(this);
            window.Close();
        }

        private void Button_Click_Cancel(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            window.Close();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            var row = (Infragistics.Controls.Grids.UnboundColumnDataContext)((FrameworkElement)sender).DataContext;
            var dto = (Dalnetix.GrossToNet.Contract.Dto.CheckCollisionResult)row.RowData;

            var bo = new welvolor.dalnetix.Core.Objects.G2NDiscount.G2NDiscountBO(
                new global::welvolor.dalnetix.Core.Values.G2NDiscount.G2NDiscountVO(dto.VictimDiscountId));
            bo.RequestedNew = false;

            // Each row carries a CheckCollisionResult. Its VictimDiscountId loads an existing
            // discount object, marked as not new, which is handed to the form request as the only
            // parameter.
            TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.DemandFormDisplay((TelsaVio.Client.Win.Base.Services.GuiRequestor.FormTypes)80, new object[] { bo });
        }
    }
}
