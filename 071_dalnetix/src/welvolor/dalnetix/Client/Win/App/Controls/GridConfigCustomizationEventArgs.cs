using System;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    /// <summary>
    /// Handed to the listeners of a column config toolbar before the grid config dialog opens: a listener
    /// fills in what the config stores besides the columns (the pivot table's customization), and the
    /// dialog saves it with the config.
    /// </summary>
    public class GridConfigCustomizationEventArgs : EventArgs
    {
        public string PivotTableCustomization { get; set; }
    }
}
