using System;
using System.Collections.Generic;

namespace Welvolor.SalesDataProcessor.Domain.Dto
{
    /// <summary>
    /// How many files of each type are in each processing state, and when a file last changed.
    /// </summary>
    public class ProgressInfoDto
    {
        public DateTime? LastChange { get; set; }
        public List<FileCount> Groups { get; set; } = new List<FileCount>();

        public class FileCount
        {
            public TypeOfFile Type { get; set; }
            public ProcessStateType State { get; set; }
            public int Count { get; set; }
        }
    }
}
