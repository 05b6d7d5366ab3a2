using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Base class of the axes of an MDX statement. The enabled sets of the axis are crossjoined;
    /// dimension axis settings add NON EMPTY, DISTINCT, HIERARCHIZE and DIMENSION PROPERTIES.
    /// </summary>
    public abstract class MdxAxis : IMdxAxis
    {
        private readonly IList<IMdxSet> _sets = new List<IMdxSet>();

        /// <summary>
        /// Initializes a new instance of the <see cref="MdxAxis"/> class.
        /// </summary>
        /// <param name="axisIndex">Ordinal number of the axis.</param>
        /// <param name="settings">Settings the axis is written with.</param>
        protected MdxAxis(int axisIndex, MdxAxisSettings settings)
        {
            this.AxisIndex = axisIndex;
            this.AxisSettings = settings;
        }

        /// <summary>
        /// Gets or sets the ordinal number of the axis.
        /// </summary>
        public int AxisIndex { get; set; }

        /// <summary>
        /// Gets the settings the axis is written with.
        /// </summary>
        public MdxAxisSettings AxisSettings { get; private set; }

        /// <summary>
        /// Adds a set to the axis.
        /// </summary>
        /// <param name="mdxSet">The set to add.</param>
        public void AddSet(IMdxSet mdxSet)
        {
            _sets.Add(mdxSet);
        }

        /// <summary>
        /// Gets the MDX expression of the axis. It is built on each read, so a changed AxisIndex
        /// places the axis anew.
        /// </summary>
        public string MdxExpression
        {
            get
            {
                // A set can be empty, e.g. a filter whose members all go to the WHERE clause.
                var sets = _sets.Where(s => s.IsEnabled).Select(s => s.MdxExpression).Where(e => !string.IsNullOrEmpty(e)).ToList();
                var expression = sets.Count == 0 ? "{}" : string.Join(" * ", sets);
                var prefix = string.Empty;
                var suffix = string.Empty;

                var dimensionSettings = this.AxisSettings as MdxDimensionAxisSettings;
                if (dimensionSettings != null)
                {
                    if (dimensionSettings.Distinct)
                    {
                        expression = "DISTINCT(" + expression + ")";
                    }
                    if (dimensionSettings.Hierarchize)
                    {
                        expression = "HIERARCHIZE(" + expression + ")";
                    }
                    if (dimensionSettings.NonEmpty)
                    {
                        prefix = "NON EMPTY ";
                    }
                    if (dimensionSettings.AddDimensionProperties && dimensionSettings.DimensionProperties.Count > 0)
                    {
                        suffix = " DIMENSION PROPERTIES " + string.Join(", ", dimensionSettings.DimensionProperties);
                    }
                }

                return prefix + expression + suffix + " ON " + GetAxisName(this.AxisIndex);
            }
        }

        static string GetAxisName(int axisIndex)
        {
            switch (axisIndex)
            {
                case 0:
                    return "COLUMNS";
                case 1:
                    return "ROWS";
                default:
                    return "AXIS(" + axisIndex + ")";
            }
        }
    }
}
