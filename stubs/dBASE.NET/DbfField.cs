// Stand-in for dBASE.NET's DbfField (not served): one column of a .dbf file, as read from its header.
namespace dBASE.NET
{
    public class DbfField
    {
        internal DbfField(string name, char type, int length, int index)
        {
            Name = name;
            Type = type;
            Length = length;
            Index = index;
        }

        public string Name { get; }

        /// <summary>dBASE type letter: C, N, F, D, L, I, ...</summary>
        internal char Type { get; }

        /// <summary>Bytes the field takes in each record.</summary>
        internal int Length { get; }

        /// <summary>Position of the field in the header, and of its value in a record.</summary>
        internal int Index { get; }
    }
}
