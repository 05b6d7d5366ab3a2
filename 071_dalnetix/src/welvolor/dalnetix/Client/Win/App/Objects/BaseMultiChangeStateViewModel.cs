using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using Infragistics.Win.UltraWinGrid;
using welvolor.dalnetix.Core.Values.StateMachine;

namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>
    /// What the multi state change form works on: the rows of a list (its data set, the visible
    /// columns, and the chosen ids or the selected grid rows) and, per object kind, which state
    /// shifts an object offers and how one is performed.
    /// </summary>
    public abstract class BaseMultiChangeStateViewModel
    {
        /// <summary>Column of the data set that holds the object's id.</summary>
        public string IdColumnKey { get; set; }

        /// <summary>Columns that show the state name; they get the new state's name after a change.</summary>
        public string[] StateToColumnAliases { get; set; } = new string[0];

        public DataSet PassedDataSet { get; set; }

        /// <summary>Column key and caption of the columns visible in the list, in their order.</summary>
        public IList<KeyValuePair<string, string>> PassedColumns { get; set; } = new List<KeyValuePair<string, string>>();

        /// <summary>The chosen objects; when null, the ids are read from PassedRows.</summary>
        public IList<Guid> PassedIds { get; set; }

        /// <summary>The selected rows of the list's grid, used when no ids are passed.</summary>
        public SelectedRowsCollection PassedRows { get; set; }

        /// <summary>A saved grid layout for the form's grid; none keeps the default layout.</summary>
        public Stream DisplayLayout { get; set; }

        /// <summary>The state shifts the object may take from its current state.</summary>
        public abstract List<StateShiftVO> GetAvailableShifts(Guid id);

        /// <summary>Performs the shift on the object.</summary>
        public abstract Task<ChangeStatusResult> ChangeStatus(Guid id, StateShiftVO stateTo);
    }
}
