using System.Data;
using System.Windows;

using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;

namespace Dalnetix.Client.Win.GrossToNet.Controls
{
    /// <summary>
    /// Interakční logika pro ActualConditionsControl.xaml
    /// </summary>
    public partial class ActualConditionsControl : Window
    {
        public ActualConditionsControl()
        {
            InitializeComponent();

            // Supplies new row objects when the grid is bound to a DataView.
            Grid.DataObjectRequested += ig_DataObjectRequested;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public void Initialize(params object[] parameters)
        {
        }
        /// <summary>
        /// Only DataRowView requests are handled; for any other type the grid keeps its default
        /// object.
        /// </summary>
        void ig_DataObjectRequested(object sender, DataObjectCreationEventArgs e)
        {
            // If the user is adding a new row to the data grid,
            if (DataContext != null && DataContext is DataView && e.ObjectType == typeof(DataRowView))
            {
                // Here, we use a temporary DataView just to add a new row. 
                // The data grid will then bind the new row to the data source configured in this DataCS.
                e.NewObject = new DataView((DataContext as DataView).Table).AddNew();
            }
        }
    }
}
