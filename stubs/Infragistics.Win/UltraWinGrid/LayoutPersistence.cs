// Stand-in for Infragistics.Win.UltraWinGrid layout persistence (UltraGridLayout.Save/Load,
// PropertyCategories): the column settings of each band (hidden, width, caption, position) are
// written to a stream as XML and applied again, by band and column key, on Load.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>Which parts of a layout are saved or loaded.</summary>
    [Flags]
    public enum PropertyCategories
    {
        None = 0,
        Bands = 1,
        SortedColumns = 2,
        ColumnFilters = 4,
        General = 8,
        All = Bands | SortedColumns | ColumnFilters | General
    }

    public partial class UltraGridLayout
    {
        /// <summary>Writes the column settings of every band to the stream.</summary>
        public void Save(Stream stream, PropertyCategories categories)
        {
            var root = new XElement("Layout");
            if ((categories & PropertyCategories.Bands) != 0)
            {
                foreach (var band in Bands)
                {
                    root.Add(new XElement("Band", new XAttribute("Key", band.Key ?? string.Empty),
                        band.Columns.Select(c => new XElement("Column",
                            new XAttribute("Key", c.Key ?? string.Empty),
                            new XAttribute("Hidden", c.Hidden),
                            new XAttribute("Width", c.Width),
                            new XAttribute("VisiblePosition", c.Header.VisiblePosition),
                            c.Header.Caption == null ? null : new XAttribute("Caption", c.Header.Caption)))));
                }
            }

            root.Save(stream);
        }

        /// <summary>
        /// Applies settings written by Save, from the stream's current position; bands and columns the
        /// stream names but the layout lacks are added.
        /// </summary>
        public void Load(Stream stream, PropertyCategories categories)
        {
            var root = XElement.Load(stream);
            if ((categories & PropertyCategories.Bands) == 0)
            {
                return;
            }

            int index = 0;
            foreach (var bandElement in root.Elements("Band"))
            {
                string bandKey = (string)bandElement.Attribute("Key");
                var band = Bands.FirstOrDefault(b => b.Key == bandKey)
                           ?? (index < Bands.Count ? Bands[index] : Bands.Add(new UltraGridBand(bandKey, this)));
                index++;

                foreach (var columnElement in bandElement.Elements("Column"))
                {
                    string key = (string)columnElement.Attribute("Key");
                    var column = band.Columns.Exists(key) ? band.Columns[key] : band.Columns.Add(key);
                    column.Hidden = (bool)columnElement.Attribute("Hidden");
                    column.Width = (int)columnElement.Attribute("Width");
                    column.Header.VisiblePosition = (int)columnElement.Attribute("VisiblePosition");
                    if (columnElement.Attribute("Caption") is { } caption)
                    {
                        column.Header.Caption = caption.Value;
                    }
                }
            }
        }
    }
}
