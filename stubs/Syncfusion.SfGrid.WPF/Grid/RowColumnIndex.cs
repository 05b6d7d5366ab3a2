// Stand-in for Syncfusion.UI.Xaml.ScrollAxis (Syncfusion.SfGrid.WPF): a row and column position in the grid.
using System;

namespace Syncfusion.UI.Xaml.ScrollAxis;

public struct RowColumnIndex : IEquatable<RowColumnIndex>
{
    public static readonly RowColumnIndex Empty = new(int.MinValue, int.MinValue);

    public RowColumnIndex(int rowIndex, int columnIndex)
    {
        RowIndex = rowIndex;
        ColumnIndex = columnIndex;
    }

    public int RowIndex { get; set; }

    public int ColumnIndex { get; set; }

    public bool IsEmpty => RowIndex == int.MinValue && ColumnIndex == int.MinValue;

    public bool Equals(RowColumnIndex other) => RowIndex == other.RowIndex && ColumnIndex == other.ColumnIndex;

    public override bool Equals(object obj) => obj is RowColumnIndex other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(RowIndex, ColumnIndex);

    public static bool operator ==(RowColumnIndex left, RowColumnIndex right) => left.Equals(right);

    public static bool operator !=(RowColumnIndex left, RowColumnIndex right) => !left.Equals(right);

    public override string ToString() => "R" + RowIndex + "C" + ColumnIndex;
}
